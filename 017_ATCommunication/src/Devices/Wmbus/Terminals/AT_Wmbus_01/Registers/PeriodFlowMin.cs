/*
 * Holds a one-byte period that must divide the PeriodLeakage period and be at most half of it.
 * Encoding checks the range, snaps a non-divisor to the nearest divisor and stores it as Value. It
 * then re-encodes PeriodLeakage with that register's current value, so the leakage period snaps to
 * a multiple of the new period. The IsEncoding flags on both registers stop that second encode
 * from calling back here. Changes to the stored bytes raise PropertyChanged, which FlowMin uses to
 * re-decode.
 */
using System;
using System.ComponentModel;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class PeriodFlowMin : Register<byte?>, INotifyPropertyChanged
    {
        /// <summary>
        /// The counterpart register must be assigned before MaxValue, CalculateValue or OnEncode
        /// run.
        /// </summary>
        protected internal PeriodLeakage PeriodLeakage;

        public override byte[] Data
        {
            get
            {
                return base.Data;
            }
            protected set
            {
                var oldValue = base.Data;
                base.Data = value;
                // Listeners are notified only when the bytes really change, so writing the same
                // data again does not trigger re-decodes.
                if (!oldValue.AreEqual(Data))
                {
                    OnPropertyChanged("Data");
                }
            }
        }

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
                // Gives the largest divisor of the leakage period that is at most half of it. A
                // leakage period of 60 gives 30, and 7 counts down from 3 to 1. Without a leakage
                // period of at least 2, the full byte range is allowed.
                if (PeriodLeakage.Value != null && PeriodLeakage.Value.Value >= 2)
                {
                    int newValue = PeriodLeakage.Value.Value / 2;
                    while (PeriodLeakage.Value.Value % newValue != 0)
                    {
                        newValue--;
                    }
                    return (byte)(newValue > 255 ? 255 : newValue);
                }
                return 0xFF;
            }
        }

        public byte MinValue
        {
            get
            {
                return 1;
            }
        }

        public override byte Number { get { return 0x0B; } }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override byte Length { get { return 1; } set { } }

        public override IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[] { PeriodLeakage };
            }
        }

        internal bool IsEncoding { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override byte? OnDecode(byte[] data)
        {
            return data[0];
        }

        private byte CalculateValue(byte data)
        {
            var period = PeriodLeakage.Value;

            // The flow period must stay strictly below the leakage period.
            if (period <= data)
            {
                throw new Exception(string.Format("Value must be less than {0}", period));
            }

            var remainder = period % data;
            if (remainder != 0)
            {
                byte? max = null;
                byte? min = null;
                // Searches down to 1 and up to MaxValue for the nearest divisors, and equal
                // distances pick the lower one. With period 60 and data 7, 6 lies below and 10
                // above, so 6 is returned. With period 12 and data 5, the result is 4.
                for (int i = data - 1; i >= MinValue; i--)
                {
                    if (period % i == 0)
                    {
                        min = (byte)i;
                        break;
                    }
                }

                for (int i = data + 1; i <= MaxValue; i++)
                {
                    if (period % i == 0)
                    {
                        max = (byte)i;
                        break;
                    }
                }

                if (max.HasValue && min.HasValue)
                {
                    if (max.Value - data >= data - min.Value)
                    {
                        return min.Value;
                    }
                    return max.Value;
                }

                if (max.HasValue)
                {
                    return max.Value;
                }

                if (min.HasValue)
                {
                    return min.Value;
                }
                throw new Exception(string.Format("Value must be divisible of {0}", period));
            }
            return data;
        }

        protected override byte[] OnEncode(byte? value)
        {
            IsEncoding = true;
            try
            {

                if (PeriodLeakage.Value == null)
                {
                    throw new Exception(string.Format("Data from register {0} is required", PeriodLeakage.GetType().Name));
                }
                // A null value passes this lifted comparison and falls back to DefaultValue below.
                if (value < MinValue || value > MaxValue)
                {
                    throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));
                }

                byte newValue = DefaultValue;
                // With a leakage period of 0, the requested value is replaced by the default of 1.
                if (PeriodLeakage.Value != 0)
                {
                    if (value != null)
                    {
                        newValue = CalculateValue(value.Value);
                    }
                }

                Value = newValue;

                // Skipped when PeriodLeakage started this encode, which stops the two registers
                // from encoding each other without end.
                if (!PeriodLeakage.IsEncoding)
                {
                    PeriodLeakage.Encode(PeriodLeakage.Value);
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
