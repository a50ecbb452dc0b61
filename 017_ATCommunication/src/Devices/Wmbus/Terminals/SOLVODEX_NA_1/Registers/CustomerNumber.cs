/*
 * Declares the customer number register as a writable 32-bit field with the customer VIF.
 * WmbusRegisterUInt32 handles all the decoding and encoding.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Customer number (register 12): a plain unsigned 32-bit value, not BCD; it can be read and written.
    /// </summary>
    public class CustomerNumber : WmbusRegisterUInt32
    {
        internal CustomerNumber() { }

        internal override ValueTypes ValueType { get { return ValueTypes.Customer; } }
        /// <summary>
        /// Four bytes hold the whole unsigned 32-bit customer number.
        /// </summary>
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_FD_CUSTOMER; } }
        public override byte Number { get { return RegisterCodes.CustomerNumber; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
