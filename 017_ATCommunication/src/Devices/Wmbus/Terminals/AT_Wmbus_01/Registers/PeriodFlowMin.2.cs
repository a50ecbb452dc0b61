/*
 * Holds register number 11 as a single byte whose value must divide the value of the linked
 * PeriodLeakage register. Encoding checks the requested value against MinValue and a MaxValue
 * derived from the leakage value, then snaps it to the nearest divisor through CalculateValue. It
 * stores that divisor as the register value and re-encodes the leakage register. Changes to the
 * raw data bytes are reported through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class PeriodFlowMin : Register<byte?>, INotifyPropertyChanged
    {
        /// <summary>
        /// Must be assigned before MaxValue, CalculateValue or OnEncode run, since each reads it
        /// without a null check.
        /// </summary>
        protected internal PeriodLeakage PeriodLeakage;
        public byte DefaultValue { get { return MinValue; } }

        public byte MaxValue
        {
            get
            {
                // Largest divisor of the leakage period no greater than half of it, e.g. leakage
                // 60 gives 30. With no leakage value, or one below 2, the one-byte limit applies.
                if (this.PeriodLeakage.Value.HasValue && this.PeriodLeakage.Value.Value >= 2)
                {
                    int value = this.PeriodLeakage.Value.Value / 2;
                    
                    while (this.PeriodLeakage.Value.Value % value != 0) value--;

                    return (byte)(value > 255 ? value = 255 : value);
                }
                return 255;
            }
        }

        public byte MinValue { get { return 1; } }

        public override byte Number { get { return 11; } }

        public override bool IsReadOnly { get { return false; } }

        public override byte Length { get { return 1; } set { } }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { this.PeriodLeakage }; }
        }

        internal bool IsEncoding { get; private set; }

        protected override byte? OnDecode(byte[] data)
        {
            return data[0];
        }

        private byte CalculateValue(byte data)
        {
            byte? periodLeakage = this.PeriodLeakage.Value;
            
            // A value equal to or above the leakage period is rejected, so a leakage of 1 accepts
            // no value at all.
            if ((int?)periodLeakage <= data) throw new Exception(string.Format("Value must be less than {0}", periodLeakage));

            if ((int?)periodLeakage % data == 0) return data;
 
            byte? lo = null;
            byte? hi = null;

            // Searches downward for the nearest divisor below the requested value, then upward for
            // the nearest one above it, stopping at MaxValue.
            for (int i = data - 1; i >= MinValue; i--)
            {
                if ((int?)periodLeakage % i == 0)
                {
                    lo = (byte)i;
                    break;
                }
            }
            for (int i = data + 1; i <= MaxValue; i++)
            {
                if ((int?)periodLeakage % i == 0)
                {
                    hi = (byte)i;
                    break;
                }
            }
            if (hi != null && lo != null)
            {
                // A tie goes to the lower divisor. For example, with leakage 60 and value 7, lo is
                // 6 and hi is 10; 10 - 7 = 3 is not less than 7 - 6 = 1, so 6 is returned.
                if (hi - data >= data - lo) return lo.Value;
                return hi.Value;
            }
            if (hi != null) return hi.Value;
            if (lo != null) return lo.Value;
            
            throw new Exception(string.Format("Value must be divisible of {0}", periodLeakage));
        }

        protected override byte[] OnEncode(byte? value)
        {
            // Stays true for the whole encode, and the finally block clears it even when an
            // exception is thrown.
            IsEncoding = true;

            try
            {
                if (this.PeriodLeakage.Value == null) throw new Exception(string.Format("Data from register {0} is required", this.PeriodLeakage.GetType().Name));

                // A null value fails both lifted comparisons, so it passes this check and falls
                // through to the default.
                if (value < MinValue || value > MaxValue) throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));

                // The default of 1 is kept when the leakage value is 0 or the value is null.
                byte data = DefaultValue;

                if ((int?)this.PeriodLeakage.Value != 0 && value != null) data = CalculateValue(value.Value);

                // The stored value is the adjusted divisor, which can differ from the value the
                // caller asked for.
                base.Value = data;

                // Skipped while the leakage register reports that it is already encoding, so a
                // nested call does not start it again.
                if (!this.PeriodLeakage.IsEncoding) this.PeriodLeakage.Encode(this.PeriodLeakage.Value);

                return new[] { data };
            }
            finally
            {
                IsEncoding = false;
            }
        }
        public override byte[] Data
        {
            get
            {
                return base.Data;
            }
            protected set
            {
                var oldData = base.Data;
                base.Data = value;
                // PropertyChanged is raised only when the new bytes differ from the old ones.
                if (!oldData.AreEqual(Data)) OnPropertyChanged("Data");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
