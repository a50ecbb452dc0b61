/*
 * Holds a one-byte leakage period that must be a multiple of the PeriodFlowMin period and at least
 * twice it, mirroring the rules in PeriodFlowMin. Encoding checks the range, snaps the value to
 * the nearest allowed multiple and stores it as Value. It then re-encodes PeriodFlowMin with that
 * register's current value. PeriodFlowMin reads the IsEncoding flag and skips calling back, so the
 * pair settles after one round.
 */
using AT.Communication.Registers;
using System;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class PeriodLeakage : Register<byte?>
    {
        protected internal PeriodFlowMin PeriodFlowMin;
        public byte DefaultValue
        {
            get
            {
                return MinValue;
            }
        }

        public byte MaxValue
        {
            get
            {
                // Gives the largest multiple of the flow period that fits in a byte. A period of 7
                // gives 252, because 255, 254 and 253 are not multiples of 7.
                if (PeriodFlowMin.Value != null && PeriodFlowMin.Value.Value != 0)
                {
                    int newValue = 0xFF;
                    while (newValue % PeriodFlowMin.Value.Value != 0)
                    {
                        newValue--;
                    }
                    return (byte)newValue;
                }
                return 0xFF;
            }
        }

        public byte MinValue
        {
            get
            {
                if (PeriodFlowMin.Value != null)
                {
                    // Twice the flow period, capped at 255, so a period of 200 gives 255. Without
                    // a flow period the minimum is 2, and a flow period of 0 makes both this and
                    // DefaultValue 0.
                    int newValue = PeriodFlowMin.Value.Value * 2;
                    return (byte)(newValue > 255 ? 255 : newValue);
                }
                return 2;
            }
        }

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number { get { return 0x0C; } }

        public override bool IsReadOnly
        {
            get { return false; }
        }
        public override IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[] { PeriodFlowMin };
            }
        }

        internal bool IsEncoding { get; private set; }

        protected override byte? OnDecode(byte[] data)
        {
            return data[0];
        }

        private byte CalculateValue(byte data)
        {
            var period = PeriodFlowMin.Value.Value;

            // The leakage period must stay strictly above the flow period.
            if (data <= period)
            {
                throw new Exception(string.Format("Value must be greater than {0}", period));
            }
            var remainder = data % period;
            if (remainder != 0)
            {
                byte? max = null;
                byte? min = null;
                // Looks for the nearest multiples between MinValue and MaxValue, and a tie returns
                // the lower one. With period 7 and data 30, 28 lies below and 35 above, so 28 is
                // returned.
                for (int i = data - 1; i >= MinValue; i--)
                {
                    if (i % period == 0)
                    {
                        min = (byte)i;
                        break;
                    }
                }

                for (int i = data + 1; i <= MaxValue; i++)
                {
                    if (i % period == 0)
                    {
                        max = (byte)i;
                        break;
                    }
                }

                if (max != null && min != null)
                {
                    if (max.Value - data >= data - min.Value)
                    {
                        return min.Value;
                    }
                    return max.Value;
                }

                if (max != null)
                {
                    return max.Value;
                }

                if (min != null)
                {
                    return min.Value;
                }
                throw new Exception(string.Format("Value must be multiple of {0}", period));
            }
            return data;
        }

        protected override byte[] OnEncode(byte? value)
        {
            IsEncoding = true;
            try
            {
                if (PeriodFlowMin.Value == null)
                {
                    throw new Exception(string.Format("Data from register {0} is required", PeriodFlowMin.GetType().Name));
                }
                // A null value passes this check and is replaced by DefaultValue below.
                if (value < MinValue || value > MaxValue)
                {
                    throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));
                }

                byte newValue = DefaultValue;
                // A flow period of 0 keeps the default, which MinValue makes 0 in that case.
                if (PeriodFlowMin.Value != 0)
                {
                    if (value != null)
                    {
                        newValue = CalculateValue(value.Value);
                    }
                }
                Value = newValue;
                
                // Skipped when PeriodFlowMin started this encode, so the two registers do not keep
                // encoding each other.
                if (!PeriodFlowMin.IsEncoding)
                {
                    PeriodFlowMin.Encode(PeriodFlowMin.Value);
                }

                return new byte[] { newValue };
            }
            finally
            {
                IsEncoding = false;
            }
        }
    }
}
