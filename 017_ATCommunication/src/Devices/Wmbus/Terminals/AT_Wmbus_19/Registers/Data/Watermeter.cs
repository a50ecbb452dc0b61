/*
 * Decoded content of the one-byte Watermeter register: tip lighting period, averaging duration,
 * pulse type and sampling period. Encode gives each field its own bits and ORs them together, and
 * Decode extracts each field from the same byte. Each field supports a single value, so any other
 * bit pattern or enum value throws. The GetValue overloads turn each setting into a number, and
 * equality and hashing compare all four fields.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    public class Watermeter
    {
        public Watermeter()
        {
            // The defaults encode to 0xE0: 0x80 for tip lighting, 0x40 for averaging, 0x20 for
            // pulse type and 0x00 for sampling.
            PulseType = WatermeterPulseTypes.PULSE_100_L_PER_IMP;

            TipLightingPeriod = TipLightingPeriods.USeconds10;
            AveragingDuration = AveragingDurations.Seconds100;
            SamplingPeriod = SamplingPeriods.Period125Ms;
        }

        public TipLightingPeriods TipLightingPeriod { get; private set; }

        /// <summary>
        /// Any pulse type other than 100 L per impulse throws ArgumentOutOfRangeException, as does
        /// DecimalPlacesDm3.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                switch (PulseType)
                {
                    case WatermeterPulseTypes.PULSE_100_L_PER_IMP:
                        return 1;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public int DecimalPlacesDm3
        {
            get
            {
                switch (PulseType)
                {
                    case WatermeterPulseTypes.PULSE_100_L_PER_IMP:
                        return -2;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        public AveragingDurations AveragingDuration { get; private set; }

        internal byte AveragingDurationValue { get { return GetValue(AveragingDuration); } }
        public SamplingPeriods SamplingPeriod { get; private set; }
        /// <summary>
        /// Only PulseType can be set publicly; the other three fields change only through Decode.
        /// </summary>
        public WatermeterPulseTypes PulseType { get; set; }

        public decimal PulseWeight { get { return Meters.WaterMeterPulse.GetPulseWeight((Enums.WaterMeterPulseTypes)PulseType); } }

        /// <summary>
        /// Bit layout: bit 7 holds tip lighting, bit 6 averaging duration, bits 4-5 pulse type and
        /// bits 0-1 sampling period. Each encoder returns its value already shifted into place.
        /// </summary>
        public byte[] Encode()
        {
            var encodedData = EncodeTipLightingPeriods(TipLightingPeriod);
            encodedData |= EncodeAveragingDurations(AveragingDuration);
            encodedData |= EncodeWatermeterPulseTypes(PulseType);
            encodedData |= EncodeSamplingPeriods(SamplingPeriod);

            return new[] { encodedData };
        }

        /// <summary>
        /// Only the first byte is read, and an empty array throws IndexOutOfRangeException. Fields
        /// are assigned in order, so if a later one throws, the earlier ones keep their new values.
        /// </summary>
        public void Decode(byte[] encodedData)
        {
            TipLightingPeriod = DecodeTipLightingPeriods(encodedData[0]);
            AveragingDuration = DecodeAveragingDurations(encodedData[0]);
            PulseType = DecodeWatermeterPulseTypes(encodedData[0]);
            SamplingPeriod = DecodeSamplinPeriod(encodedData[0]);
        }

        private SamplingPeriods DecodeSamplinPeriod(byte encodedData)
        {
            // Both low bits must be clear; any other combination throws.
            if ((encodedData & 0x03) == 0x00)
            {
                return SamplingPeriods.Period125Ms;
            }

            throw new ArgumentNullException();
        }

        private byte EncodeSamplingPeriods(SamplingPeriods period)
        {
            switch (period)
            {
                case SamplingPeriods.Period125Ms:
                    return 0x00;
                default:
                    throw new ArgumentNullException();
            }
        }

        private byte EncodeWatermeterPulseTypes(WatermeterPulseTypes duration)
        {
            switch (duration)
            {
                case WatermeterPulseTypes.PULSE_100_L_PER_IMP:
                    // 0b00010000 << 1 is 0x20 (bit 5). Decoding masks bits 4-5 and shifts right by
                    // 4, which gives 2.
                    return 0b00010000 << 1;
                default:
                    throw new ArgumentNullException();
            }
        }

        private byte EncodeAveragingDurations(AveragingDurations duration)
        {
            switch (duration)
            {
                case AveragingDurations.Seconds100:
                    // 0b0100 << 4 is 0x40, the single bit 6 that DecodeAveragingDurations tests.
                    return 0b0100 << 4;
                default:
                    throw new ArgumentNullException();
            }
        }

        private byte EncodeTipLightingPeriods(TipLightingPeriods period)
        {
            switch (period)
            {
                case TipLightingPeriods.USeconds10:
                    return (0x1 << 7);
                default:
                    throw new ArgumentNullException();
            }
        }

        private TipLightingPeriods DecodeTipLightingPeriods(byte encodedData)
        {
            // Isolates bit 7; for 0xE0, (0xE0 & 0x80) >> 7 is 1.
            var range = (encodedData & (0x1 << 7)) >> 7;
            switch (range)
            {
                case 0x01:
                    return TipLightingPeriods.USeconds10;
                default:
                    throw new ArgumentNullException();
            }
        }
        private AveragingDurations DecodeAveragingDurations(byte encodedData)
        {
            var duration = (encodedData & (0x1 << 6)) >> 6;
            switch (duration)
            {
                case 0x01:
                    return AveragingDurations.Seconds100;
                default:
                    throw new ArgumentNullException();
            }
        }
        private WatermeterPulseTypes DecodeWatermeterPulseTypes(byte encodedData)
        {
            // The mask 0b0110000 is 0x30. For 0xE0, (0xE0 & 0x30) >> 4 = 0x20 >> 4 = 2; if bit 4
            // is also set the result is 3, which throws.
            switch ((encodedData & 0b0110000) >> 4)
            {
                case 0x02:
                    return WatermeterPulseTypes.PULSE_100_L_PER_IMP;
                default:
                    throw new ArgumentNullException();
            }
        }

        /// <summary>
        /// Unlike the other GetValue overloads this one is not static. AveragingDurationValue uses
        /// it to turn Seconds100 into 100.
        /// </summary>
        public byte GetValue(AveragingDurations duration)
        {
            switch (duration)
            {
                case AveragingDurations.Seconds100:
                    return 100;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        public static int GetValue(SamplingPeriods period)
        {
            switch (period)
            {
                case SamplingPeriods.Period125Ms:
                    return 125;
                default:
                    throw new ArgumentNullException();
            }
        }
        public static int GetValue(TipLightingPeriods range)
        {
            switch (range)
            {
                case TipLightingPeriods.USeconds10:
                    return 10;
                default:
                    throw new ArgumentNullException();
            }
        }

        public static decimal GetValue(WatermeterPulseTypes pulseType)
        {
            // Same lookup as the PulseWeight property, for a pulse type not held by an instance.
            return Meters.WaterMeterPulse.GetPulseWeight((Enums.WaterMeterPulseTypes)pulseType);
        }

        protected bool Equals(Watermeter other)
        {
            return TipLightingPeriod == other.TipLightingPeriod && AveragingDuration == other.AveragingDuration &&
                   SamplingPeriod == other.SamplingPeriod && PulseType == other.PulseType;
        }

        public override int GetHashCode()
        {
            // Combines the same four fields that Equals compares, so equal instances hash alike.
            // unchecked lets the multiplication by 397 wrap instead of throwing in a checked
            // build.
            unchecked
            {
                int hashCode = TipLightingPeriod.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)AveragingDuration;
                hashCode = (hashCode * 397) ^ (int)SamplingPeriod;
                hashCode = (hashCode * 397) ^ (int)PulseType;
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Only another Watermeter can be equal; the typed overload then compares the four
            // fields.
            return obj is Watermeter && Equals((Watermeter)obj);
        }
    }
}
