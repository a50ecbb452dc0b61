/*
 * Converts a date without time to and from a 2-byte field: the day sits in the low 5 bits of byte
 * 0, the month in the low 4 bits of byte 1, and a year offset from 2000 is split over the top bits
 * of both bytes. Two 0xFF bytes mark an invalid value in both directions.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeG
        : DateAndTimeTypeBase
    {
        public override bool HasDate
        {
            get { return true; }
        }

        public override bool HasTimeOfDay
        {
            get { return false; }
        }

        public TypeG(TypeBase value)
            : base(value)
        {
        }
        public TypeG(DateTime? value)
            : base(value)
        {
        }

        public TypeG(byte[] data)
        {
            Decode(data);
        }

        public override bool Invalid { get; set; }

        public void Decode(byte[] data)
        {
            if (IsInvalid(data))
            {
                Invalid = true;
                Value = null;
                return;
            }

            var day = data[0] & 0x1F;
            var month = data[1] & 0x0F;
            // Bits 7-4 of byte 1 give year bits 3-6 and bits 7-5 of byte 0 give bits 0-2, so the
            // year spans 2000 to 2127. E.g. bytes 0x4F, 0x1C give day 15, month 12 and year 2000 +
            // 8 + 2 = 2010.
            var year = ((data[1] & 0xF0) >> 1 | (data[0] & 0xE0) >> 5) + 2000;
            // An impossible date leaves Value null without setting Invalid.
            if (!DateTimeHelper.IsDateValid(year, month, day))
            {
                Value = null;
            }
            else
            {
                try
                {
                    Value = new DateTime(year, month, day);
                }
                catch(Exception)
                {
                    
                }
            }
        }

        public byte[] Encode()
        {
            // A null value that is not flagged invalid encodes as two zero bytes.
            if (!Value.HasValue && !Invalid)
                return new byte[2];
            if (Invalid)
                return EncodeInvalid(2);
            var data = new byte[2];
            // Only the low 7 bits of the year offset survive the masks below; e.g. 2010 gives
            // offset 10, which encodes back to 0x4F, 0x1C.
            var year = (Value.Value.Year - 2000);
            data[0] = (byte)((Value.Value.Day & 0x1F) | ((year << 5) & 0xE0));
            data[1] = (byte)((Value.Value.Month & 0x0F) | (year << 1 & 0xF0));
            return data;
        }

        protected byte[] EncodeInvalid(int length)
        {
            return new byte[] { 255, 255 };
        }

        private bool IsInvalid(byte[] data)
        {
            return data[0] == 0xFF && data[1] == 0xFF;
        }

        public override string ToString()
        {
            if (Invalid)
                return "Invalid";
            if (!Value.HasValue)
                return string.Empty;
            return Value.Value.ToString("yyyy-MM-dd");
        }
    }
}
