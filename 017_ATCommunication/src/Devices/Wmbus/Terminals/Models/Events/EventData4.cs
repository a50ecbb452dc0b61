/*
 * Decodes an event record with first and last occurrence times, an occurrence count and a volume
 * reading. The volume starts as a raw pulse value and is converted into the configured unit, then
 * rounded. The constructor fixes pulse type, unit and precision, and Decode then fills the public
 * fields from the byte array.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
using Apt.Utils.Conversion;
using AT.Enums;
using AT.Models.Parameters;
using Apt.Utils;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData4 : EventDataBase
    {
        private readonly WaterMeterPulseTypes _pulseType;
        private readonly Units _volumeUnit;
        private readonly sbyte _volumeDecimalPlaces;
        public byte Count;
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;
        public decimal Volume;

        /// <summary>
        /// Decode reads the pulse type and unit through these virtual properties, so an override
        /// changes the volume conversion.
        /// </summary>
        protected virtual WaterMeterPulseTypes PulseType
        {
            get { return _pulseType; }
        }

        internal virtual Units VolumeUnit
        {
            get { return _volumeUnit; }
        }

        internal EventData4(WaterMeterPulseTypes pulseType, Units volumeUnit, sbyte volumeDecimalPlaces)
        {
            _pulseType = pulseType;
            _volumeUnit = volumeUnit;
            _volumeDecimalPlaces = volumeDecimalPlaces;
        }

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            DateTime? dateTime = deviceDateTimeProvider.DateAndTime;

            FirstOccurence = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(dateTime, 3, encodedData);

            Count = encodedData[6];

            // Three bytes from offset 7 give the raw pulse value, at most 16777215, so the record
            // needs at least ten bytes.
            var value = BitConverterExtension.ToUInt32(encodedData, 7, 3, true);

            decimal volume = VolumeCalculator.CalculateVolume(PulseType, VolumeUnit, value);
            Volume = MathExtensions.Round(volume, _volumeDecimalPlaces);
        }

        public override string ToString()
        {
            // Prints only the Date of the last occurrence, while the first occurrence is printed
            // whole.
            return string.Format(
                "{0} {1} {2} {3}",
                FirstOccurence,
                LastOccurence.Date,
                Count,
                Volume);
        }
    }
}
