/*
 * Converts a full date and time with seconds, plus daylight saving details, to and from a 6-byte
 * field. Decode reads the time-invalid flag first, then seconds, minutes, hours, day, month and a
 * 7-bit year offset from 2000. Only for a valid date does it also read the day of week, week of
 * year, leap year, daylight saving and deviation fields. Encode derives those extra fields from
 * the value and the local time zone, sets week of year to 0, and writes a fixed pattern for null
 * or invalid values.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeI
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

        public bool IsTimeInvalid { get; private set; }

        public sbyte DaylightSavingDeviationHour { get; private set; }

        public DayOfWeekIso8601 DayOfWeek { get; private set; }

        public byte WeekOfYear { get; private set; }

        public bool TimeDuringDaylightSaving { get; private set; }

        public bool IsLeapYear { get; private set; }

        public TypeI(TypeBase value)
            : base(value)
        {
        }
        public TypeI(DateTime? value)
            : base(value)
        {
        }

        public TypeI(byte[] data)
        {
            Decode(data);
        }

        public override bool Invalid { get; set; }

        public void Decode(byte[] data)
        {
            // Bit 7 of byte 1 marks the whole time as invalid; the remaining properties keep their
            // previous values.
            IsTimeInvalid = ((data[1] & 0x80) > 0);
            if (IsTimeInvalid)
            {
                Invalid = true;
                Value = null;
                return;
            }

            var seconds = (data[0] & 0x3F);
            var minutes = (data[1] & 0x3F);
            var hours = (data[2] & 0x1F);
            var day = (data[3] & 0x1F);
            var month = (data[4] & 0x0F);
            // Year bits 0-2 come from the top bits of byte 3 and bits 3-6 from the top bits of
            // byte 4, so only 2000 to 2127 can be expressed.
            var year = ((data[3] & 0xE0) >> 5 | (data[4] & 0xF0) >> 1) + 2000;

            if (!DateTimeHelper.IsValid(year, month, day, hours, minutes, seconds))
            {
                Value = null;
            }
            else
            {
                try
                {
                    Value = new DateTime(year, month, day, hours, minutes, seconds);
                    // These fields are set only after the DateTime constructor succeeds; if it
                    // throws, they keep their earlier values.
                    DayOfWeek = (DayOfWeekIso8601)((data[2] >> 5) & 0x07);
                    TimeDuringDaylightSaving = ((data[0] & 0x40) > 0);
                    IsLeapYear = ((data[0] & 0x80) > 0);
                    WeekOfYear = (byte)(data[5] & 0x3F);
                    // The deviation magnitude is bits 7-6 of byte 5, and bit 6 of byte 1 gives its
                    // sign, set for positive; e.g. magnitude 1 with the bit clear gives -1.
                    var daylightSavingDeviationHour = (sbyte)((data[5] >> 6) & 0x03);
                    DaylightSavingDeviationHour = (sbyte)(((data[1] & 0x40) > 0) ? daylightSavingDeviationHour : -daylightSavingDeviationHour);
                }
                catch (Exception)
                {
                    
                }
            }
        }

        public byte[] Encode()
        {
            var data = new byte[6];
            // A null value is encoded with the invalid pattern too, whereas TypeF and TypeG write
            // zero bytes for it.
            if (!Value.HasValue || Invalid)
                return this.EncodeInvalid(6);

            var dateTime = Value.Value;
            DayOfWeek = DayOfWeekConverter.ToToDayOfWeekIso8601(dateTime.DayOfWeek);
            var dayOfWeek = (byte)(DayOfWeek);
            WeekOfYear = 0;
            var year = (byte)(dateTime.Year - 2000);
            TimeDuringDaylightSaving = dateTime.IsDaylightSavingTime();
            IsLeapYear = DateTime.IsLeapYear(dateTime.Year);
            // The deviation is the local UTC offset on a summer date minus the offset on a winter
            // date, both in 2015. E.g. a zone at +2 in July and +1 in December gives 1, and a zone
            // without daylight saving gives 0.
            var bLight = new DateTime(2015, 07, 01);
            var wLight = new DateTime(2015, 12, 01);
            var bUtc = bLight.ToUniversalTime();
            var wUtc = wLight.ToUniversalTime();
            var bLightDifferenceHour = (bLight - bUtc).TotalHours;
            var wLightDifferenceHour = (wLight - wUtc).TotalHours;
            DaylightSavingDeviationHour = (sbyte)(bLightDifferenceHour - wLightDifferenceHour);
            var absDaylightSavingDeviationHour = (DaylightSavingDeviationHour >= 0) ? DaylightSavingDeviationHour : -DaylightSavingDeviationHour;
            data[0] = ((byte)(((IsLeapYear ? 0x80 : 0) | (TimeDuringDaylightSaving ? 0x40 : 0)) | (dateTime.Second & 0x3f)));
            // A deviation of zero is written with the positive sign bit set.
            data[1] = ((byte)(((DaylightSavingDeviationHour >= 0) ? 0x40 : 0) | (dateTime.Minute & 0x3f)));
            data[2] = ((byte)((dayOfWeek & 0x7) << 5 | (dateTime.Hour & 0x1f)));
            // Year offset bits 0-2 go to bits 5-7 of byte 3, and bits 3-6 (mask 120) go to bits
            // 4-7 of byte 4, matching Decode. E.g. 2024 gives offset 24, so byte 3 carries 0 and
            // byte 4 carries 3 in its top nibble.
            data[3] = ((byte)((year & 7) << 5 | (dateTime.Day & 0x1f)));
            data[4] = ((byte)((year & 120) << 1 | (dateTime.Month & 0x0f)));
            data[5] = ((byte)((absDaylightSavingDeviationHour & 0x3) << 6 | (WeekOfYear & 0x3F)));
            return data;
        }

        protected byte[] EncodeInvalid(int length)
        {
            // Only bit 7 of byte 1 is set, the bit Decode tests for an invalid time.
            return new byte[] { 0, 128, 0, 0, 0, 0 };
        }

        public override string ToString()
        {
            if (Invalid)
                return "Invalid";
            if (!Value.HasValue)
                return string.Empty;
            return Value.Value.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
