/*
 * Decodes register 0, a read-only day and month with no year; the year is chosen so the date is
 * the latest one not after the current clock time.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class SettlementDate : Register<DateTime>
    {
        public override Byte Length
        {
            get
            {
                return 3; //Ilość danych do odkodowania i zakodowania. Jest częścią info z treści.
            }
            set
            {
            }
        }

        /// <summary>
        /// Numer rejestru.
        /// Pomocniczy dla interfejsu użytkownika.
        /// </summary>
        public override Byte Number
        {
            get
            {
                return 0;
            }
        }

        public override Boolean IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override DateTime OnDecode(Byte[] data)
        {
            var day = data[0] & 0x1F;
            var month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);
            var year = DateTime.Now.Year;

            // 29 February goes to the most recent leap year whose 29 February has passed, since a
            // non-leap year would make the constructor throw.
            if (month == 2 && day == 29)
                while (!DateTime.IsLeapYear(year) || new DateTime(year, 2, 29) > DateTime.Now)
                    year--;

            var value = new DateTime(year, month, day);
            // Other future dates move back a year: day 15 of month 12 decoded in month 6 yields
            // month 12 of the previous year.
            if (value > DateTime.Now)
                value = value.AddYears(-1);

            return value;
        }

        protected override Byte[] OnEncode(DateTime value)
        {
            // Of the three bytes only the first two are filled and no year is written, matching
            // what OnDecode reads.
            var data = new Byte[Length];

            data[0] = (Byte)((value.Day & 0x1F) | (value.Month & 0x07) << 5);
            data[1] = (Byte)((value.Month & 0x08) >> 3);

            return data;
        }

        public override Boolean IsEvent
        {
            get
            {
                return false;
            }
        }
    }
}
