/*
 * Converts a date with hour and minute to and from a 4-byte field. Decoding spreads the year over
 * bits of bytes 2 and 3 and reads two bits of byte 1 as a century offset. A set top bit in byte 0
 * marks the value invalid, and an impossible date leaves Value null. Encoding reverses the layout,
 * writes a fixed pattern for invalid values, and puts the daylight saving flag in bit 7 of byte 1.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeF
        : DateAndTimeTypeBase
    {
        public override bool HasDate
        {
            get { return true; }
        }

        public override bool HasTimeOfDay
        {
            get { return true; }
        }

        public TypeF(TypeBase value)
            : base(value)
        {
        }
        public TypeF(DateTime? value)
            : base(value)
        {
        }

        public TypeF(byte[] data)
        {
            Decode(data);
        }

        public override bool Invalid { get; set; }

        public void Decode(byte[] data)
        {
            if (this.IsInvalid(data))
            {
                this.Invalid = true;
                Value = null;
                return;
            }

            // Minutes take 6 bits, hours and day 5, and month 4. The 7-bit year takes its low bits
            // from bits 7-5 of byte 2 and its high bits from bits 7-4 of byte 3.
            var minutes = data[0] & 0x3F;
            var hours = data[1] & 0x1F;
            var day = data[2] & 0x1F;
            var month = data[3] & 0x0F;
            var year = ((data[2] & 0xE0) >> 5) | ((data[3] & 0xF0) >> 1);
            var centuries = (data[1] & 0x60) >> 5;

            // Century code 0 with a year of 0-80 means 2000-2080; otherwise the year is 1900 plus
            // 100 per century code. E.g. code 0 with year 95 gives 1995, and code 1 with year 5
            // gives 2005.
            if (centuries == 0 && year >= 0 && year <= 80)
                year = 2000 + year;
            else
                year = 1900 + 100 * centuries + year;
            // Impossible calendar values leave Value null without setting Invalid, so ToString
            // then returns an empty string.
            if (!DateTimeHelper.IsValid(year, month, day, hours, minutes, 0))
            {
                Value = null;
            }
            else
            {
                // An exception from the DateTime constructor is swallowed, and Value is left as it
                // was.
                try
                {
                    Value = new DateTime(year, month, day, hours, minutes, 0);
                }
                catch (Exception)
                {
                   
                }
            }
        }

        public byte[] Encode()
        {
            var data = new byte[4];

            // A null value that is not flagged invalid encodes as four zero bytes.
            if (!Value.HasValue && !Invalid)
                return new byte[4];
            if (Invalid)
                return this.EncodeInvalid(4);
            var dt = Value.Value;
            // Example: 2005 gives century (2005 - 1900) / 100 = 1 and year 5. Year bits 0-2 land
            // in bits 5-7 of byte 2, and bits 3-6 in bits 4-7 of byte 3.
            var centuries = (dt.Year - 1900) / 100;
            var year = dt.Year % 100;
            data[0] = (byte)((dt.Minute) & 0x3F);
            data[1] = (byte)((dt.Hour & 0x1F) | ((centuries << 5) & 0x60));
            data[2] = (byte)((dt.Day & 0x1F) | ((year << 5) & 0xE0));
            data[3] = (byte)((dt.Month & 0x0F) | (year << 1 & 0xF0));
            // IsDaylightSavingTime is judged against the local time zone of the machine running
            // the code.
            if (dt.IsDaylightSavingTime())
                data[1] |= (1 << 7);
            return data;
        }

        protected byte[] EncodeInvalid(int length)
        {
            // Returns four bytes with only the top bit of byte 0 set, the same bit that IsInvalid
            // tests.
            return new byte[] { 128, 0, 0, 0 };
        }

        private bool IsInvalid(byte[] data)
        {
            return (data[0] & 0x80) > 0;
        }

        public override string ToString()
        {
            if (Invalid)
                return "Invalid";
            if (!Value.HasValue)
                return string.Empty;
            return Value.Value.ToString("yyyy-MM-dd HH:mm");
        }
    }
}
