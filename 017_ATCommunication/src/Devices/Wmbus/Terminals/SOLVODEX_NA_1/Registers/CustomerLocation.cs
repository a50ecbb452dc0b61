/*
 * Converts the customer location register between its 16-bit DataValue and the
 * Data.CustomerLocation enum, which can be read, written and saved.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Customer location (register 13): a 16-bit code; values with no named member are kept as they are.
    /// </summary>
    public class CustomerLocation : WmbusRegister<Data.CustomerLocation>
    {
        internal CustomerLocation() { }

        internal override ValueTypes ValueType { get { return ValueTypes.CustomerLocation; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_16_BIT_INTEGER; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_FD_CUSTOMER_LOCATION; } }
        public override byte Number { get { return RegisterCodes.CustomerLocation; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        public override Data.CustomerLocation OnDecode(Parameter parameter)
        {
            // DataValue is narrowed to ushort before the enum cast, so the enum's underlying
            // 16-bit value is used as it is.
            return (Data.CustomerLocation)(ushort)parameter.DataValue;
        }

        protected override byte[] OnEncode(Data.CustomerLocation value)
        {
            // The enum is cast back to ushort so Parameter.Encode receives a value that fits the
            // 16-bit field.
            Parameter.Encode((ushort)value);
            return Parameter.Data;
        }
    }
}
