/*
 * Describes the pulse settings of a water meter: counter digit range, litres per impulse,
 * averaging duration, sampling period and tip lighting period. Encode packs these settings into
 * one byte and Decode unpacks the same layout. The other members derive values from PulseType and
 * MeterRange: the pulse weight, the largest countable volume, the VIF codes for volume and flow,
 * and the number of decimals used when rounding in m³ or dm³. Equality and the hash code cover all
 * five settings.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Enums;
using AT.Meters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class Watermeter
    {
        /// <summary>
        /// The defaults give a nine-digit counter at 1000 L per impulse.
        /// </summary>
        public Watermeter()
        {
            MeterRange = MeterRanges.Digits9;
            PulseType = OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP;
            AveragingDuration = AveragingDurations.Seconds10;
            SamplingPeriod = SamplingPeriods.Period125Ms;
            TipLightingPeriod = TipLightingPeriods.USeconds10;
        }

        public Watermeter(MeterRanges meterRange, OmsWatermeterPulseTypes pulseType, AveragingDurations averagingDuration, SamplingPeriods samplingPeriod, TipLightingPeriods tipLightingPeriod)
        {
            MeterRange = meterRange;
            PulseType = pulseType;
            AveragingDuration = averagingDuration;
            SamplingPeriod = samplingPeriod;
            TipLightingPeriod = tipLightingPeriod;
        }

        public TipLightingPeriods TipLightingPeriod { get; set; }
        
        /// <summary>
        /// Multiplies the pulse weight by the largest number the counter's digits can show. For
        /// example, a weight of 0.001 m³ with six digits gives 999.999. A MeterRange outside the
        /// four listed values throws.
        /// </summary>
        public decimal MeterMaxVolume
        {
            get
            {
                switch (MeterRange)
                {
                    case MeterRanges.Digits6:
                        return PulseWeight*999999.0M;
                    case MeterRanges.Digits7:
                        return PulseWeight*9999999.0M;
                    case MeterRanges.Digits8:
                        return PulseWeight*99999999.0M;
                    case MeterRanges.Digits9:
                        return PulseWeight*999999999.0M;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Each pulse type maps to the VIF code of the same litre unit, and an unlisted type
        /// throws.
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

        /// <summary>
        /// Uses the same mapping as GetVolumeVifCode, but to the per-hour flow codes.
        /// </summary>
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
        /// Gives the decimals of one impulse in m³: 1 L is 0.001 m³, hence 3, down to 0 for 1000 L.
        /// Round, Floor and Ceiling use this value.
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
        /// Gives the same precision counted in dm³. It is always three less than DecimalPlaces,
        /// matching the factor of 1000 in PulseWeightDm3, so it goes negative for weights above 1
        /// L.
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

	    /// <summary>
	    /// Returns 10 or 100, and an AveragingDuration outside those two throws.
	    /// </summary>
	    internal byte AveragingDurationValue
	    {
            get { return GetValue(AveragingDuration); }
	    }

        public SamplingPeriods SamplingPeriod { get; set; }

        public MeterRanges MeterRange { get; set; }

        public OmsWatermeterPulseTypes PulseType { get; set; }

        /// <summary>
        /// Objętość pojedynczego impulsu w m³
        /// </summary>
        public decimal PulseWeight
        {
            // The cast converts by underlying value, so OmsWatermeterPulseTypes and
            // WaterMeterPulseTypes must keep matching numbers for each pulse type.
            get { return WaterMeterPulse.GetPulseWeight((WaterMeterPulseTypes)PulseType); }
        }

        /// <summary>
        /// Objętość pojedynczego impulsu w dm³
        /// </summary>
        internal decimal PulseWeightDm3
        {
            get { return PulseWeight*1000.0M; }
        }

        /// <summary>
        /// Packs one byte: bit 7 is the lowest bit of TipLightingPeriod, bit 6 the lowest bit of
        /// AveragingDuration, bits 5-4 the pulse code (0 for 1 L up to 3 for 1000 L), bits 3-2
        /// MeterRange and bits 1-0 SamplingPeriod. For example, pulse code 3, range value 3 and
        /// sampling value 0 with both top bits clear give 0x30 | 0x0C = 0x3C.
        /// </summary>
        public byte[] Encode()
        {
            byte data = (byte)(((byte)TipLightingPeriod & 0x01) << 7);
            data |= (byte) ((((byte) AveragingDuration) & 0x01) << 6);

            switch (PulseType)
            {
                case OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP:
                    data |= 0x00;
                    break;
                case OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP:
                    data |= 0x10;
                    break;
                case OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP:
                    data |= 0x20;
                    break;
                case OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP:
                    data |= 0x30;
                    break;
            }

            data |= (byte) (((byte) MeterRange << 2) | ((byte) SamplingPeriod));

            return new[] { data };
        }

        /// <summary>
        /// Reads only encodedData[0] and reverses Encode with masks, so each field gets at most its
        /// own bit width. For example, 0x3C decodes to 1000 L per impulse, range value 3 and
        /// sampling value 0.
        /// </summary>
        public void Decode(byte[] encodedData)
        {
            TipLightingPeriod = (TipLightingPeriods)((encodedData[0] & 0x80) >> 7);
            AveragingDuration = (AveragingDurations)((byte)((encodedData[0] & 0x40) >> 6));

            switch ((encodedData[0] >> 4) & 0x03)
            {
                case 0x00:
                    PulseType = OmsWatermeterPulseTypes.PULSE_1_L_PER_IMP;
                    break;
                case 0x01:
                    PulseType = OmsWatermeterPulseTypes.PULSE_10_L_PER_IMP;
                    break;
                case 0x02:
                    PulseType = OmsWatermeterPulseTypes.PULSE_100_L_PER_IMP;
                    break;
                case 0x03:
                    PulseType = OmsWatermeterPulseTypes.PULSE_1000_L_PER_IMP;
                    break;
            }

            MeterRange = (MeterRanges)((byte)(encodedData[0] >> 2 ) & 0x03);
            SamplingPeriod = (SamplingPeriods)((byte)(encodedData[0] & 0x03));
        }

        /// <summary>
        /// The three Dm3 helpers round with DecimalPlacesDm3 and the three below them with
        /// DecimalPlaces, so results follow the precision of the current PulseType.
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

        /// <summary>
        /// Averaging durations other than the two listed throw.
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
        /// Returns 125 times (value + 1): value 0 gives 125 and value 3 gives 500.
        /// </summary>
        public static int GetValue(SamplingPeriods period)
        {
            return 125*((byte) period + 1);
        }

        /// <summary>
        /// Returns the digit count as 6 + value, so value 3 gives 9. ToString prints this number.
        /// </summary>
        public static byte GetValue(MeterRanges range)
        {
            return (byte) (6 + (byte) range);
        }

        /// <summary>
        /// Returns 5 + 5 × value: value 0 gives 5 and value 1 gives 10.
        /// </summary>
        public static int GetValue(TipLightingPeriods range)
        {
            return 5 + 5*((byte) range);
        }

        public static decimal GetValue(OmsWatermeterPulseTypes pulseType)
        {
            return WaterMeterPulse.GetPulseWeight((WaterMeterPulseTypes)pulseType);
        }

        public override string ToString()
        {
            return string.Format("pulse weight: {0}, range: {1} digits, sampling period: {2}, tip lighting period: {3}", PulseWeight, GetValue(MeterRange), SamplingPeriod, TipLightingPeriod);
        }

		/// <summary>
		/// Compares all five settings. GetHashCode mixes the same five, so equal objects hash
		/// alike.
		/// </summary>
		protected bool Equals(Watermeter other)
		{
			return TipLightingPeriod == other.TipLightingPeriod && AveragingDuration == other.AveragingDuration && SamplingPeriod == other.SamplingPeriod && MeterRange == other.MeterRange && PulseType == other.PulseType;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Multiplies by 397 and XORs in each next field; unchecked lets the product wrap
				// instead of throwing on overflow.
				int hashCode = (int)TipLightingPeriod;
				hashCode = (hashCode * 397) ^ (int)AveragingDuration;
				hashCode = (hashCode * 397) ^ (int)SamplingPeriod;
				hashCode = (hashCode * 397) ^ (int)MeterRange;
				hashCode = (hashCode * 397) ^ (int)PulseType;
				return hashCode;
			}
		}

		/// <summary>
		/// Anything that is not a Watermeter, including null, is unequal, and the same reference
		/// returns true at once.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (!(obj is Watermeter))
			{
				return false;
			}

			return Equals((Watermeter)obj);
		}
	}
}
