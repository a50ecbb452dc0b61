/*
 * Converts an 11-byte bit mask to and from lists of selected weeks, weekdays, hours and quarter
 * hours. Bits are numbered upward from the least significant bit of byte 0: bits 0-52 are weeks,
 * 53-59 weekdays, 60-83 hours and 84-87 quarter hours. Each list holds the positions of set bits
 * relative to the start of its range. Encode sets the same bits from the lists, starting from all
 * zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeL
      : TypeBase
    {
        protected TypeL(TypeBase value)
            : base(value)
        {
        }

        public TypeL(byte[] data)
        {
            Decode(data);
        }

        public TypeLValue Value { get; set; }

        public override object ObjectValue
        {
            get
            {
                return Value;
            }
            set
            {
                Value = (TypeLValue)value;
            }
        }

        public override bool Invalid { get; set; }

        public void Decode(byte[] data)
        {
            // Value is replaced before the length check, so an input of the wrong length throws
            // with Value already set to an empty object.
            Value = new TypeLValue();
            if (data.Length != 11)
                throw new Exception(string.Format("Data must be 11 bytes length, current length = {0}", data.Length));
            var weeksNormalMode = new List<byte>();
            // Example: bit 0 of byte 0 set gives week 0; bit 7 of byte 6 is bit 55, which gives
            // day number 2.
            for (var i = 0; i < 53; i++)
            {
                if (IsBitSet(data, i))
                    weeksNormalMode.Add((byte)i);
            }
            Value.WeeksNormalMode = weeksNormalMode.ToArray();

            var days = new List<WmbusDayOfWeek>();
            for (var i = 53; i < 60; i++)
            {
                if (IsBitSet(data, i))
                    days.Add((WmbusDayOfWeek)(i - 53));
            }
            Value.Days = days.ToArray();

            var hours = new List<byte>();
            for (var i = 60; i < 84; i++)
            {
                if (IsBitSet(data, i))
                    hours.Add((byte)(i - 60));
            }
            Value.Hours = hours.ToArray();


            var quartersOfHours = new List<byte>();
            // The quarter hours 0-3 come from bits 4-7 of byte 10.
            for (var i = 84; i < 88; i++)
            {
                if (IsBitSet(data, i))
                    quartersOfHours.Add((byte)(i - 84));
            }
            Value.QuartersOfHours = quartersOfHours.ToArray();
        }

        public byte[] Encode()
        {
            var data = new byte[11];
            // Week numbers map directly to bit numbers 0-52.
            foreach (var week in Value.WeeksNormalMode)
            {
                SetBit(data, week);
            }
            foreach (var day in Value.Days)
            {
                // Days are reduced modulo 7 before the offset of 53 is added, so a day numbered 7
                // sets the same bit as day 0.
                SetBit(data, (((int)day) % 7) + 53);
            }
            foreach (var day in Value.Days)
            {
                SetBit(data, (((int)day) % 7) + 53);
            }
            foreach (var hour in Value.Hours)
            {
                SetBit(data, hour + 60);
            }
            foreach (var quartersOfHour in Value.QuartersOfHours)
            {
                SetBit(data, quartersOfHour + 84);
            }
            return data;
        }

        /// <summary>
        /// Bit n lives in byte n / 8 at position n % 8, counted from the least significant bit;
        /// e.g. bit 60 is bit 4 of byte 7.
        /// </summary>
        private bool IsBitSet(byte[] data, int numberOfBit)
        {
            var byteNumber = numberOfBit / 8;
            var bitNumber = numberOfBit % 8;
            return (data[byteNumber] & (1 << bitNumber)) > 0;
        }

        private void SetBit(byte[] data, int numberOfBit)
        {
            var byteNumber = numberOfBit / 8;
            var bitNumber = numberOfBit % 8;
            data[byteNumber] = (byte)(data[byteNumber] | (1 << (bitNumber)));
        }

    }

    /// <summary>
    /// Each array holds zero-based positions within its range, in ascending order after Decode.
    /// </summary>
    public class TypeLValue
    {
        public byte[] WeeksNormalMode { get; set; }

        public WmbusDayOfWeek[] Days { get; set; }

        public byte[] Hours { get; set; }

        public byte[] QuartersOfHours { get; set; }
    }
}
