/*
 * Holds the watermeter settings that the AT_Wmbus_19 registers depend on, and packs them into or
 * unpacks them from a single byte. Each setting owns its own bits: 0x80 for the tip lighting
 * period, 0x40 for the averaging duration, bits 4 and 5 for the pulse type, and bits 0 and 1 for
 * the sampling period. Only one value of each setting is handled, and any other enum value or bit
 * pattern throws. Decimal places, pulse weight and the numeric averaging duration are derived from
 * the current pulse type and averaging duration.
 */
using System;
using AT.Meters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data
{
    public class Watermeter
    {
        /// <summary>
        /// Starts with the only handled value of each setting, so Encode works on a fresh instance
        /// and yields 0x80 | 0x40 | 0x20 | 0x00 = 0xE0.
        /// </summary>
        public Watermeter()
        {
           PulseType = WatermeterPulseTypes.PULSE_100_L_PER_IMP;
           TipLightingPeriod = TipLightingPeriods.USeconds10;
           AveragingDuration = AveragingDurations.Seconds100;
           SamplingPeriod = SamplingPeriods.Period125Ms;
        }
        public  TipLightingPeriods TipLightingPeriod { get; private set; }


        /// <summary>
        /// Decimal places follow the pulse type: 1 for PULSE_100_L_PER_IMP, while any other type
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                switch (PulseType)
                {
                    case WatermeterPulseTypes.PULSE_100_L_PER_IMP:
                        {
                            return 1;
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

        } 
        /// <summary>
        /// Uses the same switch as DecimalPlaces but gives -2 for PULSE_100_L_PER_IMP; other types
        /// throw.
        /// </summary>
        public int DecimalPlacesDm3
        {
            get
            {
                switch (PulseType)
                {
                    case WatermeterPulseTypes.PULSE_100_L_PER_IMP:
                        {
                            return -2;
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

        } 


        public AveragingDurations AveragingDuration { get; private set; }

        /// <summary>
        /// The numeric form of AveragingDuration, 100 for Seconds100, which the dependent registers
        /// return as their averaging period.
        /// </summary>
        internal byte AveragingDurationValue => GetValue(AveragingDuration);

        public SamplingPeriods SamplingPeriod { get; private set; }

        /// <summary>
        /// This is the only setting with a public setter; assigning a type that Encode or
        /// DecimalPlaces does not handle makes those calls throw.
        /// </summary>
        public   WatermeterPulseTypes PulseType { get;  set; }

        
        /// <summary>
        /// Casts to the Enums pulse type by numeric value before WaterMeterPulse looks up the
        /// weight.
        /// </summary>
        public decimal PulseWeight => WaterMeterPulse.GetPulseWeight((Enums.WaterMeterPulseTypes)PulseType);

        /// <summary>
        /// ORs each setting's bits into one byte; the bit fields don't overlap, so the order of the
        /// ORs doesn't change the result.
        /// </summary>
        public byte[] Encode()
        {
            byte result = EncodeTipLightingPeriods(TipLightingPeriod);
            result |= EncodeAveragingDurations(AveragingDuration);
            result |= EncodeWatermeterPulseTypes(PulseType);
            result |= EncodeSamplingPeriods(SamplingPeriod);


            return new[] { result };
        }

        /// <summary>
        /// Reads only the first byte, so a null or empty array throws before anything changes.
        /// Properties are assigned one by one, so an unsupported pattern in a later field leaves
        /// the earlier ones already updated. Example: 0xE0 gives USeconds10 from bit 7, Seconds100
        /// from bit 6, (0xE0 &gt;&gt; 4) &amp; 3 = 2 for PULSE_100_L_PER_IMP, and 0xE0 &amp; 3 = 0
        /// for Period125Ms.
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

            // Only 0 in the two low bits is accepted; 1, 2 or 3 throw ArgumentNullException.
            if ((encodedData & 0x3) == 0x00)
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
                {
                    return 0x0;
                }
                default:
                    throw new ArgumentNullException();
            }
        }

        private byte EncodeWatermeterPulseTypes(WatermeterPulseTypes duration)
        {
            switch (duration)
            {
                case WatermeterPulseTypes.PULSE_100_L_PER_IMP:

                {
                    return 0x20;
                }
                default:
                    throw new ArgumentNullException();
            }
        }

        private byte EncodeAveragingDurations(AveragingDurations duration)
        {
            switch (duration)
            {
                case AveragingDurations.Seconds100:
                {
                    return 0x40;
                }
                default:
                    throw new ArgumentNullException();
            }
        }

        private byte EncodeTipLightingPeriods(TipLightingPeriods period)
        {
            switch (period)
            {
                case TipLightingPeriods.USeconds10:
                {
                    return 0x80;
                }
                default:
                    throw new ArgumentNullException();
            }
        }

        private TipLightingPeriods DecodeTipLightingPeriods(byte encodedData)
        {

            // Bit 7 must be set, so a byte such as 0x60 throws here.
            if (((encodedData & 0x80) >> 0x7) == 0x1)
            {
               return TipLightingPeriods.USeconds10;
            }

            throw new ArgumentNullException();
        }
        private AveragingDurations DecodeAveragingDurations(byte encodedData)
        {

            // Bit 6 must be set, so 0xA0 (bit 7 and bit 5 only) throws here.
            if (((encodedData & 0x40) >> 0x6) == 0x1)
            {
                return AveragingDurations.Seconds100;
            }

            throw new ArgumentNullException();
        }
        private WatermeterPulseTypes DecodeWatermeterPulseTypes(byte encodedData)
        {
            // Shifts bits 4 and 5 down and requires the value 2, which is what 0x20 from
            // EncodeWatermeterPulseTypes produces; 0x00, 0x10 or 0x30 in those bits throw.
            if (((encodedData >> 0x4) & 0x03) == 0x02)
            {
                return WatermeterPulseTypes.PULSE_100_L_PER_IMP;
            }

            throw new ArgumentNullException();
        }


        /// <summary>
        /// Instance overload read by AveragingDurationValue. Any duration other than Seconds100
        /// throws ArgumentOutOfRangeException, while the static overloads below throw
        /// ArgumentNullException.
        /// </summary>
        public byte GetValue(AveragingDurations duration)
        {
            switch (duration)
            {
                case AveragingDurations.Seconds100:
                {
                    return 100;
                }
            }

            throw new ArgumentOutOfRangeException();
        }

        public static int GetValue(SamplingPeriods period)
        {
            switch (period)
            {
                case SamplingPeriods.Period125Ms:
                {
                    return 125;
                }
            }

            throw new ArgumentNullException();
        }

        public static int GetValue(TipLightingPeriods range)
        {
            switch (range)
            {
                case TipLightingPeriods.USeconds10:
                    return 10;
            }

            throw new ArgumentNullException();
        }
        public static decimal GetValue(WatermeterPulseTypes pulseType)
        {
            return WaterMeterPulse.GetPulseWeight((Enums.WaterMeterPulseTypes)pulseType);
        }

        /// <summary>
        /// Two instances are equal when all four settings match, the same fields GetHashCode mixes,
        /// so equal instances hash alike.
        /// </summary>
        protected bool Equals(Watermeter other)
        {
            return TipLightingPeriod == other.TipLightingPeriod && AveragingDuration == other.AveragingDuration && SamplingPeriod == other.SamplingPeriod && PulseType == other.PulseType;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 chain wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                var hashCode = (int) TipLightingPeriod;
                hashCode = (hashCode * 397) ^ (int) AveragingDuration;
                hashCode = (hashCode * 397) ^ (int) SamplingPeriod;
                hashCode = (hashCode * 397) ^ (int) PulseType;
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (!(obj is Watermeter)) return false;
            return Equals((Watermeter) obj);
        }
    }
}
