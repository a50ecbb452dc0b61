/*
 * Models the watermeter settings byte: tip lighting period, averaging duration, pulse type and
 * sampling period, packed into one byte by Encode and unpacked by Decode. Decimal places and pulse
 * weight are derived from the pulse type. Only the 1 L and 10 L per impulse types are handled; any
 * other value throws from DecimalPlaces, DecimalPlacesDm3 and Encode. Equality and hashing cover
 * the four stored settings, so two instances decoded from the same byte compare equal.
 */
using System;
using AT.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data
{
    public class Watermeter
    {
        /// <summary>
        /// Defaults to 1 L per impulse, with the same tip lighting, averaging and sampling defaults
        /// as the other constructor.
        /// </summary>
        public Watermeter()        
        {
            PulseType = WatermeterPulseTypes.PULSE_1_L_PER_IMP;
            TipLightingPeriod = TipLightingPeriods.USeconds10;
            AveragingDuration = AveragingDurations.Seconds10;
            SamplingPeriod = SamplingPeriods.Period125Ms;
        }

        public Watermeter(WatermeterPulseTypes pulseType)
        {
            PulseType = pulseType;
            TipLightingPeriod = TipLightingPeriods.USeconds10;
            AveragingDuration = AveragingDurations.Seconds10;
            SamplingPeriod = SamplingPeriods.Period125Ms;
        }

        public TipLightingPeriods TipLightingPeriod { get; private set; }

        /// <summary>
        /// A finer pulse gives one more decimal place: 1 L per impulse yields 3, and 10 L per
        /// impulse yields 2.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                switch (this.PulseType)
                {
                    case WatermeterPulseTypes.PULSE_1_L_PER_IMP:
                        return 3;
                    
                    case WatermeterPulseTypes.PULSE_10_L_PER_IMP:
                        return 2;
                    
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        /// <summary>
        /// Follows the same rule one step lower, in dm3: 1 L gives 0, and 10 L gives -1, meaning
        /// volume steps of ten.
        /// </summary>
        public int DecimalPlacesDm3 
        {
            get 
            {
                switch (this.PulseType)
                {
                    case WatermeterPulseTypes.PULSE_1_L_PER_IMP:
                        return 0;

                    case WatermeterPulseTypes.PULSE_10_L_PER_IMP:
                        return -1;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        public AveragingDurations AveragingDuration { get; private set; }
        /// <summary>
        /// Only Seconds10 maps to a number (10). Any other averaging duration throws here, and so
        /// does CfgVolume.AverageDurationPeriod, which reads it.
        /// </summary>
        internal byte AveragingDurationValue { get { return this.GetValue(AveragingDuration); } }
        public SamplingPeriods SamplingPeriod { get; private set; }

        public WatermeterPulseTypes PulseType { get; set; }

        /// <summary>
        /// Weight for one pulse in L.
        /// </summary>
        public decimal PulseWeight
        {
            get
            {
                // The cast between the two pulse-type enums goes by numeric value, so their
                // members must keep matching.
                return AT.Meters.WaterMeterPulse.GetPulseWeight((AT.Enums.WaterMeterPulseTypes)PulseType);
            }
        }

        /// <summary>
        /// Bit 7 holds the low bit of TipLightingPeriod, bit 6 the low bit of AveragingDuration and
        /// bit 4 the pulse type. The sampling period is OR'd into the low bits without a mask.
        /// Example: tip lighting value 1, averaging value 0, 10 L per impulse and sampling value 2
        /// give 0x80 | 0x10 | 0x02 = 0x92.
        /// </summary>
        public byte[] Encode()
        {
            byte values;            
            values  = (byte)((((byte)this.TipLightingPeriod) & 1) << 7);
            values |= (byte)((((byte)this.AveragingDuration) & 1) << 6);

            switch (this.PulseType)
            {
                case WatermeterPulseTypes.PULSE_1_L_PER_IMP:
                    values |= 0x00;
                    break;

                case WatermeterPulseTypes.PULSE_10_L_PER_IMP:
                    values |= 0x10;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("PulseType");
            }
            values |= (byte)this.SamplingPeriod;

            return new byte[] { values };
        }

        public void Decode(byte[] encodedData)
        {
            // Only the first byte is read; an empty array throws IndexOutOfRangeException.
            this.TipLightingPeriod = (TipLightingPeriods)((encodedData[0] >> 7) & 1);
            this.AveragingDuration = (AveragingDurations)((encodedData[0] >> 6) & 1);
            int impulsePerLitr = ((encodedData[0] >> 4) & 3);
            // If bits 4–5 hold 2 or 3, no case matches and PulseType keeps its previous value.
            switch (impulsePerLitr)
            {
                case 0:
                    this.PulseType = WatermeterPulseTypes.PULSE_1_L_PER_IMP;
                    break;
                case 1:
                    this.PulseType = WatermeterPulseTypes.PULSE_10_L_PER_IMP;
                    break;
            }
            this.SamplingPeriod = (SamplingPeriods)(encodedData[0] & 3);
        }

        #region static helpers

        /// <summary>
        /// Unlike its neighbours this is an instance method; AveragingDurationValue calls it.
        /// </summary>
        public byte GetValue(AveragingDurations period)
        {
            if (period == AveragingDurations.Seconds10)
            {
                return (10);
            }
            else
            {
                throw new ArgumentOutOfRangeException("period");
            }
        }
        public static int GetValue(SamplingPeriods period)
        {
            // Works in steps of 125: value 0 gives 125, matching Period125Ms, and value 3 gives
            // 500.
            return (125 * ((int)period + 1));
        }
        public static int GetValue(TipLightingPeriods range)
        {
            // Works in steps of 5: value 0 gives 5 and value 1 gives 10.
            return (5 + ((int)range * 5));
        }
        public static decimal GetValue(WatermeterPulseTypes pulseType)
        {
            return AT.Meters.WaterMeterPulse.GetPulseWeight((AT.Enums.WaterMeterPulseTypes)pulseType);
        }

        #endregion

        #region equality and comparing

        /// <summary>
        /// DecimalPlaces and PulseWeight follow from PulseType, so they need no separate
        /// comparison.
        /// </summary>
        protected bool Equals(Watermeter other)
        {
            return TipLightingPeriod == other.TipLightingPeriod && AveragingDuration == other.AveragingDuration && SamplingPeriod == other.SamplingPeriod && PulseType == other.PulseType;
        }

        /// <summary>
        /// Combines the same four fields as Equals using the multiply-by-397 scheme. The unchecked
        /// block lets the product wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)TipLightingPeriod;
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
            // The is test also accepts derived types before delegating to the protected Equals.
            if (!(obj is Watermeter)) return false;
            return Equals((Watermeter) obj);
        }

        #endregion
    }
}
