/*
 * Describes a read-only signed-byte register that carries a firmware version number in an 8-bit
 * integer field. Reading it yields one instant-read parameter whose text is the decoded value.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using System;
using System.Globalization;
using Parameter = AT.Communication.Protocols.Wmbus.Parameters.Parameter;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class SoftwareVersionNumber : WmbusRegisterSByte
    {
        internal SoftwareVersionNumber() { }

        #region Overrides of RegisterBuildInTypeBase<Terminal, SoftwareVersionNumber, sbyte>

        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_8_BIT_INTEGER; } }
        /// <summary>
        /// Only 0 to 127 is accepted, so negative sbyte values fall outside the range.
        /// </summary>
        public override sbyte MinValue { get { return 0; } }
        public override sbyte MaxValue { get { return 127; } }
        public override bool IsReadOnly { get { return true; } }
        internal override ValueTypes ValueType { get { return ValueTypes.HardwareMertologyFrimwareVersionNumber; } }
        public override byte Number { get { return 11; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_FD_HARDWARE_METROLOGY_FRIMWARE_VERSION_NUMBER; } }

        #endregion

        #region Overrides of Register

        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
        internal override bool HasInstantReadParameters { get { return true; } }

        /// <summary>
        /// Value is formatted with the invariant culture, so the text does not depend on the
        /// machine's locale; the result always holds exactly one element.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            ParameterBase[] ret = {new AT.Models.Parameters.Numeric(Types.SerialNumber, Value.ToString(CultureInfo.InvariantCulture), null)};
            return ret;
        }
        #endregion
    }
}
