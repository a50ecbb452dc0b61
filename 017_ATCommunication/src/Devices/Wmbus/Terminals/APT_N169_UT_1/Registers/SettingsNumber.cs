/*
 * Maps register 0x0A, the parameter-set identification, to a writable 16-bit signed value. It is
 * flagged as energy-profile data and exposed as a SettingsNumber parameter for instant reads. It
 * follows the same layout as ProviderInfo, differing only in register number, value type, VIF and
 * parameter type.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Numer nastaw
    /// </summary>
    public class SettingsNumber : WmbusRegisterInt16
    {
        #region Constructor + destructor

        /// <summary>
        ///  Numer nastaw
        /// </summary>
        internal SettingsNumber()
            : base()
        {

        }

        #endregion

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.ParameterSetIdentification; }
        }

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_FD_PARAMETER_SET_IDENTIFICATION; }
        }

        public override byte Number
        {
            get { return 0x0A; }
        }

        /// <summary>
        /// Computed from the capability flags: it is false while CanBeSaved is true. It turns true
        /// only if saving and resetting are both disabled.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return !CanBeSaved && !CanBeReset; }
        }

        /// <summary>
        /// The bounds equal the whole Int16 range, so every value the 16-bit field can carry is
        /// accepted.
        /// </summary>
        public override short MinValue
        {
            get { return -32768; }
        }

        public override short MaxValue
        {
            get { return 32767; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        public override bool IsEnergyProfile
        {
            get { return true; }
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Wraps Value in one Numeric of type SettingsNumber, without a tag string or unit.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.SettingsNumber, Value)
            };
        }
    }
}
