/*
 * Reads the date of the last complete measurement from register 0x41 as a nullable DateTime. It
 * uses the type F date-and-time VIF on a 32-bit field at storage 8, subunit 0. The register is
 * read-only: decoding casts the parameter's DataValue to DateTime?, and ToString renders it for
 * display.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Data ostatniego pełnego pomiaru
    /// </summary>
    public class PulseHistoryDate1 : WmbusRegister<DateTime?>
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

        internal override ulong Storage
        {
            get { return 8; }
        }

        internal override ushort Subunit
        {
            get { return 0; }
        }

        public override byte Number
        {
            get { return 0x41; }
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

        internal PulseHistoryDate1()
            : base()
        {

        }

        /// <summary>
        /// Returns whatever DateTime? the Parameter decoded, with no range or validity check here.
        /// </summary>
        public override DateTime? OnDecode(Parameter parameter)
        {
            return (DateTime?)parameter.DataValue;
        }

        protected override byte[] OnEncode(DateTime? value)
        {
            Parameter.Encode(value);
            return Parameter.Data;
        }

        /// <summary>
        /// A null Value gives an empty string. Otherwise the text has minute precision with seconds
        /// dropped, HH gives a 24-hour clock, '-' is literal, and ':' becomes the current culture's
        /// time separator.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return string.Empty;

            return Value.Value.ToString("yyyy-MM-dd HH:mm");
        }
    }
}
