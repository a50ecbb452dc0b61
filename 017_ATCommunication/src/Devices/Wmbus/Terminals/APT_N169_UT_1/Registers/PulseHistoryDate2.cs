/*
 * Reads the date of the complete measurement before the one in register 0x41, from register 0x42.
 * The value is a nullable DateTime with the type F date-and-time VIF on a 32-bit field. It is
 * read-only and decodes, encodes and formats values the same way as PulseHistoryDate1.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Data pełnego pomiaru poprzedzającego pomiar podany w C041.
    /// </summary>
    public class PulseHistoryDate2 : WmbusRegister<DateTime?>
    {
        internal override Units Unit
        {
            get { return Units.NoUnit; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.Datetime; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
        }

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I; }
        }

        /// <summary>
        /// This record is addressed by storage 0 with subunit 1, while PulseHistoryDate1 uses
        /// storage 8 with subunit 0.
        /// </summary>
        internal override ulong Storage
        {
            get { return 0; }
        }

        internal override ushort Subunit
        {
            get { return 1; }
        }

        public override byte Number
        {
            get { return 0x42; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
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

        internal PulseHistoryDate2()
            : base()
        {

        }

        public override DateTime? OnDecode(Parameter parameter)
        {
            return (DateTime?)parameter.DataValue;
        }

        /// <summary>
        /// Parameter.Encode runs first, so that the shared Parameter's Data, returned next, holds
        /// the encoded date.
        /// </summary>
        protected override byte[] OnEncode(DateTime? value)
        {
            Parameter.Encode(value);
            return Parameter.Data;
        }
        /// <summary>
        /// A null Value gives an empty string. Otherwise the result is 24-hour, minute-precision
        /// text, with ':' replaced by the current culture's time separator.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return string.Empty;

            return Value.Value.ToString("yyyy-MM-dd HH:mm");
        }
    }
}
