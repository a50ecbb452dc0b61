/*
 * Decodes a day and month with no year stored and places them at their latest occurrence that is
 * not after the current time. Only the low bit of the second byte is read.
 */
using System;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class SettlementDate : Register<DateTime>
    {
        public override byte Length { get { return 3; } set { ; } }
        public override byte Number { get { return 0x00; } }
        public override bool IsReadOnly { get { return true; } }

        protected override DateTime OnDecode(byte[] data)
        {
            int day = data[0] & 0x1F;
            int month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);

            // Starts from the current year. A date still in the future moves back one year: in
            // January, a stored 15 March resolves to March of the previous year. Today's date, at
            // midnight, stays in the current year.
            int year = DateTime.Now.Year;
            // 29 February is placed in the latest leap year that is not later than now.
            if (month == 2 && day == 29)
                while (!DateTime.IsLeapYear(year) || new DateTime(year, 2, 29) > DateTime.Now)
                    year--;
            DateTime date = new DateTime(year, month, day);
            if (date > DateTime.Now)
                date = date.AddYears(-1);

            return date;
        }

        protected override byte[] OnEncode(DateTime value)
        {
            // The buffer size follows the virtual Length: three here, five in the E_ITN_30_5
            // subclass. Only day and month are written, and the remaining bytes stay zero.
            byte[] buffer = new byte[Length];
            buffer[0] = (byte)((value.Day & 0x1F) | ((value.Month & 0x07) << 5));
            buffer[1] = (byte)((value.Month & 0x08) >> 3);
            return buffer;
        }

        public override bool IsEvent { get { return false; } }
    }
}
