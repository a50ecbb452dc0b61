/*
 * Writable 1-byte readout clock register (number 134) restricted to the values in AvailableValues.
 * Writes are validated against that list. Reads bypass validation, so an out-of-list value from
 * the device is still stored. SetAlarmDetails then reports that value as an InvalidReadoutClock
 * alarm.
 */
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;
using Apt.Utils;
using System;
using System.Linq;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class ReadoutClock : Register<byte>
    {
        public override byte Length
        {
            get { return 1; }
            set { }
        }
        /// <summary>
        /// A new array is built on each access. Both write validation and the alarm check use it.
        /// </summary>
        public byte[] AvailableValues => new byte[] { 1, 2, 3, 4, 6, 12, 24 };

        protected override void ValidateOnEncode(byte value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(AvailableValues, value);
        }

        public override byte Number
        {
            get { return 134; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override byte OnDecode(byte[] data)
        {
            return data[0];
        }

        protected override byte[] OnEncode(byte value)
        {
            return new[] { value };
        }

        /// <summary>
        /// The validation flag is switched off only for the duration of base.Decode. The finally
        /// block restores the caller's setting even if decoding throws.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            bool oldState = IsValidationTurnedOn;
            try
            {
                IsValidationTurnedOn = false;
                return base.Decode(data, isRead);
            }
            finally
            {
                IsValidationTurnedOn = oldState;
            }
        }

        internal override bool HasAlarmDetails => true;

        /// <summary>
        /// Raises a current InvalidReadoutClock alarm when the stored value is not allowed. For
        /// example, a device value of 5 raises it, and 6 does not.
        /// </summary>
        internal override void SetAlarmDetails(EventsCollection collection)
        {
            if (!AvailableValues.Contains(Value))
            {
                var alarm = collection.GetOrCreateAlarm(Types.InvalidReadoutClock, null);
                alarm.Occurred = true;
                alarm.IsCurrent = true;
            }
        }
    }
}
