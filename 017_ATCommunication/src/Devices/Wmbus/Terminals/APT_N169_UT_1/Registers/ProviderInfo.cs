/*
 * Maps register 0x0B, a 16-bit supplier-information value, to a writable signed short covering the
 * whole Int16 range. It is flagged as energy-profile data and exposed as a ProviderInfo parameter
 * for instant reads.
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
    /// Informacja dodatkowa dostawcy
    /// </summary>
    public class ProviderInfo : WmbusRegisterInt16
    {
        #region Constructor + destructor

        /// <summary>
        ///  Informacja dodatkowa dostawcy
        /// </summary>
        internal ProviderInfo()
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
            get { return ValueTypes.SpecialSuplierInformation; }
        }

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_FD_SPECIAL_SUPLIER_INFORMATION; }
        }

        public override byte Number
        {
            get { return 0x0B; }
        }

        /// <summary>
        /// The range -32768..32767 equals Int16.MinValue..Int16.MaxValue, so any short the 16-bit
        /// field holds passes.
        /// </summary>
        public override short MinValue
        {
            get { return -32768; }
        }

        public override short MaxValue
        {
            get { return 32767; }
        }

        /// <summary>
        /// Derived rather than fixed: it is false while CanBeSaved returns true. It becomes true
        /// only if CanBeSaved and CanBeReset both return false.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return !CanBeSaved && !CanBeReset; }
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
        /// Wraps the decoded short Value in a single Numeric of type ProviderInfo, with no tag
        /// string or unit.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.ProviderInfo, Value)
            };
        }
    }
}
