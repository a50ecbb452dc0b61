/*
 * Holds a writable one-byte period whose allowed range and granularity come from the PeriodFlowMin
 * register. The minimum is twice that period, capped at 255. The maximum is the largest multiple
 * of the period not above 255. On encode, the value is range-checked, snapped to the nearest
 * multiple of the period, stored in Value, and then PeriodFlowMin is encoded again unless it is
 * already encoding. IsEncoding is true only while OnEncode runs.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class PeriodLeakage : Register<byte?>
    {
        protected internal PeriodFlowMin PeriodFlowMin;

        public byte DefaultValue
        {
            get { return MinValue; }
        }

        public byte MaxValue
        {
            get
            {
                // Searches down from 255 for a multiple of the period. Period 15 gives 255
                // directly; period 20 gives 240. A missing or zero period leaves the full 255.
                if (PeriodFlowMin.Value != null && PeriodFlowMin.Value.Value != 0)
                {
                    byte max = 255;

                    while ((max%PeriodFlowMin.Value.Value) != 0)
                    {
                        max--;
                    }

                    return max;
                }
                return 255;
            }
        }

        public byte MinValue
        {
            get
            {
                if (PeriodFlowMin.Value != null)
                {
                    // Period 15 gives 30, and period 200 gives 400, which is capped to 255.
                    // Without a period the minimum is 2.
                    int min = PeriodFlowMin.Value.Value*2;

                    return (byte) (min > 255 ? 255 : min);
                }
                return 2;
            }
        }

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 12; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] {PeriodFlowMin}; }
        }

        internal bool IsEncoding { get; private set; }

        protected override byte? OnDecode(byte[] data)
        {
            return data[0];
        }

        private byte CalculateValue(byte data)
        {
            var periodFlowMin = PeriodFlowMin.Value.Value;

            // The value must be strictly greater than the period, so a value equal to the period
            // is refused as well.
            if (data <= periodFlowMin)
            {
                throw new Exception(string.Format("Value must be greater than {0}", periodFlowMin));
            }

            if (data%periodFlowMin != 0)
            {
                //find greater
                byte? greater = null;

                //find lesser
                byte? lesser = null;

                // The downward search stops at MinValue and the upward search at MaxValue. A
                // neighbour outside that range is never chosen.
                for (int i = data - 1; i >= MinValue; i--)
                {
                    if (i%periodFlowMin == 0)
                    {
                        lesser = (byte) i;
                        break;
                    }
                }
                for (int i = data + 1; i <= MaxValue; i++)
                {
                    if (i%periodFlowMin == 0)
                    {
                        greater = (byte) i;
                        break;
                    }
                }

                if (greater != null && lesser != null)
                {
                    // On a tie the lesser multiple wins. With period 15, 37 has neighbours 30 and
                    // 45 and goes to 45 (7 < 8). With period 10, 25 sits midway between 20 and 30
                    // and goes to 20.
                    return 
                        ((greater.Value - data) >= (data - lesser.Value) ? lesser.Value : greater.Value);
                }
                if (greater != null)
                {
                    return greater.Value;
                }
                if (lesser != null)
                {
                    return lesser.Value;
                }

                // Reached only when neither bound holds a multiple of the period inside the range.
                throw new Exception(string.Format("Value must be multiple of {0}", periodFlowMin));
            }

            return data;
        }

        protected override byte[] OnEncode(byte? value)
        {
            // Set before any check and cleared in finally, so the flag is reset even when encoding
            // throws.
            IsEncoding = true;

            try
            {
                byte val;

                if (PeriodFlowMin.Value == null)
                {
                    throw new Exception(string.Format("Data from register {0} is required", PeriodFlowMin.GetType().Name));
                }

                // A null value passes this check because lifted comparisons with null are false.
                // It then falls through to DefaultValue below.
                if (value < MinValue || value > MaxValue)
                {
                    throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));
                }

                // DefaultValue equals MinValue. It is used when the period is 0 or the value is
                // null.
                val = DefaultValue;

                if (PeriodFlowMin.Value != 0 && value != null)
                {
                    val = CalculateValue(value.Value);
                }

                // Value is updated before PeriodFlowMin is re-encoded, so that register sees the
                // snapped value.
                Value = val;

                //encode PeriodFlowMin if needed
                if (!PeriodFlowMin.IsEncoding)
                {
                    PeriodFlowMin.Encode(PeriodFlowMin.Value);
                }

                return new[] {val};
            }
            finally
            {
                IsEncoding = false;
            }
        }
    }
}
