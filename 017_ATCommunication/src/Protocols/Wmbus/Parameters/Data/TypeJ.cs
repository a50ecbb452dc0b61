/*
 * Converts a time of day with seconds to and from a 3-byte field. The date part is fixed, so Value
 * carries 1 January 1900 with the decoded time. When decoding, three zero bytes mark the value
 * invalid.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeJ
        : DateAndTimeTypeBase
    {
        public override bool HasDate
        {
            get { return false; }
        }

        public override bool HasTimeOfDay
        {
            get { return true; }
        }

        public TypeJ(TypeBase value)
            : base(value)
        {

        }

        public TypeJ(DateTime? value)
            : base(value)
        {
        }

        public TypeJ(byte[] data)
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

            // Seconds and minutes take the low 6 bits and hours the low 5. The top bits are masked
            // off, so Encode can set them to 1 without changing the decoded time.
            var second = (data[0] & 0x3F);
            var minute = (data[1] & 0x3F);
            var hour = (data[2] & 0x1F);
            // A fixed date lets a DateTime hold the time: year 1900 with the month and day of
            // DateTime.MinValue, both 1.
            var year = 1900;
            var month = DateTime.MinValue.Month;
            var day = DateTime.MinValue.Day;


            // Values that fail the helper's check leave Value null without setting Invalid.
            if (!DateTimeHelper.IsValid(year, month, day, hour, minute, second))
            {
                Value = null;
            }
            else
            {
                try
                {
                   Value  = new DateTime(year, month, day, hour, minute, second);
                }
                catch(Exception)
                {

                }
            }
        }

        public byte[] Encode()
        {
            if (!Value.HasValue)
                return new byte[3];
            if (Invalid)
                return EncodeInvalid(3);
            // The output is three bytes, with the unused high bits set to 1. The null and invalid
            // cases return three zero bytes.
            return new[]{
                (byte) (Value.Value.Second | (0xC0)), 
                (byte) (Value.Value.Minute | (0xC0)), 
                (byte) (Value.Value.Hour | (0xE0)) };
        }

        protected byte[] EncodeInvalid(int length)
        {
            return new byte[length];
        }

        /// <summary>
        /// Because Encode sets the top bits, midnight goes out as 0xC0, 0xC0, 0xE0 and is never
        /// mistaken for this all-zero pattern.
        /// </summary>
        private bool IsInvalid(byte[] data)
        {
            return data[0] == 0x00 && data[1] == 0x00 && data[2] == 0x00;
        }

        public override string ToString()
        {
            if (Invalid)
                return "Invalid";
            if (!Value.HasValue)
                return string.Empty;
            return Value.Value.ToString("HH:mm:ss");
        }
    }
}
