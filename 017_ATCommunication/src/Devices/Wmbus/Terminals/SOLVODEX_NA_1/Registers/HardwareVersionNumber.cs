/*
 * Describes the read-only hardware version record under the standard hardware-version VIF and
 * exposes its value as a version parameter for instant reads. The ValueTypes alias makes the name
 * resolve to the Wmbus enum while AT.Models.Parameters is also imported.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Hardware version (register 10): one unsigned 16-bit value, read only.
    /// </summary>
    public class HardwareVersionNumber : WmbusRegisterUInt16
    {
        internal HardwareVersionNumber() { }

        internal override ValueTypes ValueType { get { return ValueTypes.HardwareVersionNumber; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_16_BIT_INTEGER; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_FD_HARDWARE_VERSION_NUMBER; } }
        public override byte Number { get { return RegisterCodes.HardwareVersionNumber; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
        internal override bool HasInstantReadParameters { get { return true; } }

        public override ParameterBase[] GetParameters()
        {
            // Wraps the current 16-bit Value in a single Numeric of type Version, the only
            // parameter this register returns.
            return new ParameterBase[] { new Numeric(Types.Version, Value) };
        }
    }
}
