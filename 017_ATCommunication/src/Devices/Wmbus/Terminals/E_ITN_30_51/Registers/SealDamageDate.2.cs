/*
 * Uses the ReadDate two-byte packing for a seal damage date, but treats a zero day and zero month
 * as no date. When a date is present, it is turned into an alarm in an events collection.
 */
using System;
using AT.Communication.Registers;
using AT.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class SealDamageDate : Register<DateTime?>
    {
        public override byte Length { get { return 2; } set { ; } }
        public override byte Number { get { return 0x02; } }
        public override bool IsReadOnly { get { return true; } }

        protected override DateTime? OnDecode(byte[] data)
        {
            // Only the all-zero day and month case maps to null. A zero day with a nonzero month,
            // or a month above 12, reaches the DateTime constructor, which throws.
            int day = data[0] & 0x1F;
            int month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);
            int year = ((data[1] & 0xFE) >> 1) + 2000;
            // A zero day and month decode as null, meaning no seal damage was recorded.
            if (day == 0 && month == 0) return null;
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// A null value encodes as two zero bytes, which decode back to null, so the round trip
        /// holds.
        /// </summary>
        protected override byte[] OnEncode(DateTime? value)
        {
            byte[] buffer = new byte[2];

            if (value.HasValue)
            {
                byte day = (byte)value.Value.Day;
                byte month = (byte)value.Value.Month;
                byte year = (byte)((value.Value.Year - 2000) & 0x7F);

                buffer[0] = day;
                buffer[0] |= (byte)(month << 5);
                buffer[1] = (byte)(month >> 3);
                buffer[1] |= (byte)(year << 1);
            }

            return buffer;
        }

        /// <summary>
        /// Does nothing when no date was decoded. Otherwise it fetches or creates the
        /// M20_OstecenjePlombe alarm, sets its first occurrence start to the decoded date, turns on
        /// the check flag for that date and marks it as occurred.
        /// </summary>
        internal protected override void SetAlarmDetails(AT.Events.EventsCollection collection)
        {
            if (!this.HasAlarmDetails) return;

            Event event0 = collection.GetOrCreateAlarm(AT.Models.Events.Types.M20_OstecenjePlombe, null);
           
            event0.FirstOccurenceStartDate = this.Value;
            event0.CheckFirstOccurenceStartDate = true;
            event0.Occurred = true;
        }

        /// <summary>
        /// True exactly when a date was decoded. SetAlarmDetails uses it as its guard.
        /// </summary>
        internal protected override bool HasAlarmDetails
        {
            get
            {
                return Value != null;
            }
        }

        public override bool IsEvent { get { return true; } }
    }
}
