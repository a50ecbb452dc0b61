/*
 * Records a battery power overflow event as a three-byte first-occurrence clock followed by a
 * four-byte unsigned duration, seven bytes in all. Decode reads the clock at index and the
 * duration at index+3, and Encode writes them at the same offsets. The constructor rejects a null
 * clock.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class BatteryPowerOverflowEventData : IRegister
    {
        public uint Duration { get; }
        public RtcClock3B FirstOccurrence { get; }

        int IRegister.DataLength => 7;

        Register IRegister.Register => Register.BatteryPowerOverflowEvent;

        public BatteryPowerOverflowEventData(RtcClock3B firstOccurrence, uint duration)
        {
            // A null clock throws here, so every constructed instance has FirstOccurrence set and
            // Encode can call it without a check.
            this.FirstOccurrence = firstOccurrence ?? throw new ArgumentNullException(nameof(firstOccurrence));
            this.Duration = duration;
        }

        public static BatteryPowerOverflowEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 6)
            {
                throw new ArgumentException(nameof(index));
            }

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            var duration = BitConverterExtension.ToUInt32(encodedData, index + 3, 4, true);

            return new BatteryPowerOverflowEventData(firstOccurrence, duration);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 7)
            {
                throw new ArgumentException(nameof(index));
            }

            this.FirstOccurrence.Encode(destination, index);
            // The duration fills offsets 3 to 6, the last four bytes of the block.
            BitConverterExtension.GetBytes(this.Duration, 4, true, destination, index + 3);
        }
    }
}
