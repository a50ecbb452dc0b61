/*
 * Describes a water meter's settings and packs them into one configuration byte. Bit 7 holds the
 * tip lighting period and bit 6 the averaging duration. Bits 5–4 hold the pulse type, from 0 = 1 L
 * up to 3 = 1000 L per impulse, bits 3–2 the meter range and bits 1–0 the sampling period. The
 * pulse type also drives the derived values: pulse weight, maximum volume, the VIF codes for
 * volume and flow, and the decimal places the rounding helpers pass to MathExtensions. The static
 * GetValue overloads turn enum settings into plain numbers for display.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Meters;

// ReSharper disable once CheckNamespace

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class Watermeter
    {
        public Watermeter()
        {
            MeterRange = MeterRanges.Digits9;
            PulseType = OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP;
            AveragingDuration = AveragingDurations.Seconds10;
            SamplingPeriod = SamplingPeriods.Period125Ms;
            TipLightingPeriod = TipLightingPeriods.USeconds10;
        }

        /// <summary>
        /// Stores the five settings as given, without checking that they fit the bit fields Encode
        /// writes.
        /// </summary>
        public Watermeter(MeterRanges meterRange, OmsWatermeterPulseTypes pulseType, AveragingDurations averagingDuration, SamplingPeriods samplingPeriod,
            TipLightingPeriods tipLightingPeriod)
        {
            MeterRange = meterRange;
            PulseType = pulseType;
            AveragingDuration = averagingDuration;
            SamplingPeriod = samplingPeriod;
            TipLightingPeriod = tipLightingPeriod;
        }

        public TipLightingPeriods TipLightingPeriod { get; set; }

        /// <summary>
        /// Pulse weight times the largest count that fits in the range's digits, so Digits6 gives
        /// PulseWeight × 999999. A range outside Digits6–Digits9 throws.
        /// </summary>
        public decimal MeterMaxVolume
        {
            get
            {
                switch (MeterRange)
                {
                    case MeterRanges.Digits6:
                        return PulseWeight * 999999.0M;
                    case MeterRanges.Digits7:
                        return PulseWeight * 9999999.0M;
                    case MeterRanges.Digits8:
                        return PulseWeight * 99999999.0M;
                    case MeterRanges.Digits9:
                        return PulseWeight * 999999999.0M;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Only the four pulse types have a volume VIF, and any other value throws
        /// ArgumentOutOfRangeException. GetVolumeFlowVifCode below uses the same mapping for flow.
        /// </summary>
        internal VIF_CODES GetVolumeVifCode()
        {
            switch (PulseType)
            {
                case OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_1L;
                case OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_10L;
                case OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_100L;
                case OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_1000L;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        internal VIF_CODES GetVolumeFlowVifCode()
        {
            switch (PulseType)
            {
                case OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_FLOW_1LPH;
                case OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_FLOW_10LPH;
                case OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_FLOW_100LPH;
                case OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP:
                    return VIF_CODES.VIF_VOLUME_FLOW_1000LPH;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Decimal places grow as the pulse gets finer: 1000 L per impulse gives 0 and 1 L gives 3.
        /// Round, Floor and Ceiling pass this count to MathExtensions.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                switch (PulseType)
                {
                    case OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP:
                        return 3;
                    case OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP:
                        return 2;
                    case OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP:
                        return 1;
                    case OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP:
                        return 0;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Always three less than DecimalPlaces, and paired with PulseWeightDm3, which is
        /// PulseWeight × 1000. The negative counts go to the Dm3 rounding helpers unchanged.
        /// </summary>
        public int DecimalPlacesDm3
        {
            get
            {
                switch (PulseType)
                {
                    case OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP:
                        return 0;
                    case OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP:
                        return -1;
                    case OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP:
                        return -2;
                    case OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP:
                        return -3;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public AveragingDurations AveragingDuration { get; set; }

        internal byte AveragingDurationValue
        {
            get { return GetValue(AveragingDuration); }
        }

        public SamplingPeriods SamplingPeriod { get; set; }
        public MeterRanges MeterRange { get; set; }
        public OmsWatermeterPulseTypes PulseType { get; set; }

        /// <summary>
        /// The cast between the two pulse enum types maps by underlying number, so both must keep
        /// the same numbering for the weight lookup to match.
        /// </summary>
        public decimal PulseWeight { get { return WaterMeterPulse.GetPulseWeight((AT.Enums.WaterMeterPulseTypes)PulseType); } }

        internal decimal PulseWeightDm3
        {
            get { return PulseWeight * 1000.0M; }
        }

        /// <summary>
        /// Builds the single configuration byte. TipLightingPeriod 1, AveragingDuration 0, 1000 L
        /// per impulse, MeterRange 1 and SamplingPeriod 2 give 0x80 | 0x30 | 0x04 | 0x02 = 0xB6.
        /// </summary>
        public byte[] Encode()
        {
            byte data = 0x00;
            // Only the lowest bit of TipLightingPeriod and of AveragingDuration is kept, so each
            // can take just two values in the byte.
            data |= (byte) (((byte)TipLightingPeriod & 0x01) << 7);
            data |= (byte)(((byte)AveragingDuration & 0x01) << 6);
            // A pulse type outside the four cases adds nothing, which leaves bits 5–4 at zero, as
            // for 1 L per impulse.
            switch (PulseType)
            {
                case OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP:
                    data |= 0 << 4;
                    break;
                case OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP:
                    data |= 1 << 4;
                    break;
                case OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP:
                    data |= 2 << 4;
                    break;
                case OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP:
                    data |= 3 << 4;
                    break;
            }
            // MeterRange and SamplingPeriod are not masked, so only values 0–3 stay within their
            // two bits.
            data |= (byte) ((byte) MeterRange << 2);
            data |= (byte) SamplingPeriod;
            return new[] {data};
        }

        /// <summary>
        /// Reverses Encode using encodedData[0] only: a null or empty array throws, and any extra
        /// bytes are ignored. Every two-bit pulse code maps to a pulse type, so PulseType is always
        /// assigned.
        /// </summary>
        public void Decode(byte[] encodedData)
        {
            TipLightingPeriod = (TipLightingPeriods)((encodedData[0] & 0x80) >> 7);
            AveragingDuration = (AveragingDurations)((byte)((encodedData[0] & 0x40) >> 6));
            switch ((byte)((encodedData[0] & 0x30) >> 4))
            {
                case 0:
                    PulseType = OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP;
                    break;
                case 1:
                    PulseType = OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP;
                    break;
                case 2:
                    PulseType = OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP;
                    break;
                case 3:
                    PulseType = OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP;
                    break;
            }
            MeterRange = (MeterRanges) (byte) ((encodedData[0] & 0x0C) >> 2);
            SamplingPeriod = (SamplingPeriods) (byte) (encodedData[0] & 0x03);
        }

        /// <summary>
        /// The Dm3 helpers round to DecimalPlacesDm3 and the others to DecimalPlaces, and all of
        /// them delegate to MathExtensions.
        /// </summary>
        internal decimal RoundDm3(decimal value)
        {
            return MathExtensions.Round(value, DecimalPlacesDm3);
        }

        internal decimal FloorDm3(decimal value)
        {
            return MathExtensions.Floor(value, DecimalPlacesDm3);
        }

        internal decimal CeilingDm3(decimal value)
        {
            return MathExtensions.Ceiling(value, DecimalPlacesDm3);
        }

        internal decimal Round(decimal value)
        {
            return MathExtensions.Round(value, DecimalPlaces);
        }

        internal decimal Floor(decimal value)
        {
            return MathExtensions.Floor(value, DecimalPlaces);
        }

        internal decimal Ceiling(decimal value)
        {
            return MathExtensions.Ceiling(value, DecimalPlaces);
        }


        #region Static Conversions

        /// <summary>
        /// Only the two named durations map to a number, 10 or 100. Any other value throws
        /// ArgumentOutOfRangeException naming period.
        /// </summary>
        public static byte GetValue(AveragingDurations period)
        {
            switch (period)
            {
                case AveragingDurations.Seconds10:
                    return 10;
                case AveragingDurations.Seconds100:
                    return 100;
                default:
                    throw new ArgumentOutOfRangeException("period");
            }
        }

        /// <summary>
        /// The sampling period grows in steps of 125: enum value 0 gives 125 and 2 gives 375.
        /// </summary>
        public static int GetValue(SamplingPeriods period)
        {
            return 125 * ((byte) period + 1);
        }

        /// <summary>
        /// The digit count is the enum value plus 6, so value 3 gives 9. ToString prints this
        /// number.
        /// </summary>
        public static byte GetValue(MeterRanges range)
        {
            return (byte) ((byte) range + 6);
        }

        /// <summary>
        /// Steps of 5: enum value 0 gives 5 and 1 gives 10.
        /// </summary>
        public static int GetValue(TipLightingPeriods range)
        {
            return 5 + (byte)range * 5;
        }

        /// <summary>
        /// Same lookup as PulseWeight, but for a pulse type passed in rather than the instance's
        /// own.
        /// </summary>
        public static decimal GetValue(OmsWatermeterPulseTypes pulseType)
        {
            return WaterMeterPulse.GetPulseWeight((AT.Enums.WaterMeterPulseTypes)pulseType);
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// AveragingDuration is left out, and SamplingPeriod and TipLightingPeriod print as enum
        /// names rather than through GetValue.
        /// </summary>
        public override string ToString()
        {
            return string.Format("pulse weight: {0}, range: {1} digits, sampling period: {2}, tip lighting period: {3}", PulseWeight, GetValue(MeterRange), SamplingPeriod, TipLightingPeriod);
        }

        #endregion

        #region Equality members

        /// <summary>
        /// Compares the same five settings that GetHashCode mixes, so equal meters hash alike.
        /// </summary>
        protected bool Equals(Watermeter other)
        {
            return TipLightingPeriod == other.TipLightingPeriod && AveragingDuration == other.AveragingDuration
                   && SamplingPeriod == other.SamplingPeriod 
                   && MeterRange == other.MeterRange && PulseType == other.PulseType;
        }

        /// <summary>
        /// Each field is folded in by multiplying by 397 and XOR-ing. The unchecked block lets the
        /// multiplication wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int) TipLightingPeriod;
                hashCode = (hashCode*397) ^ (int) AveragingDuration;
                hashCode = (hashCode*397) ^ (int) SamplingPeriod;
                hashCode = (hashCode*397) ^ (int) MeterRange;
                hashCode = (hashCode*397) ^ (int) PulseType;
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Any Watermeter, or an instance of a subclass, passes this test and is then compared
            // on the five settings.
            if (!(obj is Watermeter)) return false;
            return Equals((Watermeter) obj);
        }

        #endregion

    }
}
