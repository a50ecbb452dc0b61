/*
 * Reads the firmware version from register 0x9 as a signed byte carried in an 8-bit integer field,
 * using the hardware/metrology firmware version VIF. The register is read-only, and its decoded
 * Value is published as a SoftwareVersionNumber parameter for instant reads.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Wersja oprogramowania
    /// </summary>
    public class SoftwareVersionNumber : WmbusRegisterSByte
    {
        #region Constructor + destructor

        /// <summary>
        /// Wersja oprogramowania
        /// </summary>
        internal SoftwareVersionNumber()
            : base()
        {

        }

        #endregion

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        /// <summary>
        /// The range 0..127 is the non-negative half of sbyte. A raw byte of 0x80 or above reads as
        /// negative and so falls outside the range.
        /// </summary>
        public override sbyte MinValue
        {
            get { return 0; }
        }

        public override sbyte MaxValue
        {
            get { return 127; }
        }

        /// <summary>
        /// Fixed to true, which agrees with CanBeSaved and CanBeReset both returning false. Other
        /// registers derive IsReadOnly from those flags instead.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.HardwareMertologyFrimwareVersionNumber; }
        }

        public override byte Number
        {
            get { return 0x9; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_FD_HARDWARE_METROLOGY_FRIMWARE_VERSION_NUMBER; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Returns one Numeric of type SoftwareVersionNumber carrying the sbyte Value, with no tag
        /// or unit.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.SoftwareVersionNumber, Value)
            };
        }

    }
}
