/*
 * Writable one-byte register 11 whose value is 120 / register × pulse weight × 1000, rounded to a
 * whole number, so a larger byte means a smaller value. Range checks run in ValidateOnEncode
 * against MinValue and MaxValue, while OnEncode only converts. When the Data bytes change,
 * PropertyChanged is raised for listeners.
 */
using System.ComponentModel;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ThresholdStop : Register<decimal>, INotifyPropertyChanged
    {
        /// <summary>
        /// Register limits shared by the clamps in CalculateRegValue and CalculateValue and by the
        /// range properties.
        /// </summary>
        public const byte MinRegValue = 1;
        public const byte MaxRegValue = 255;

        public decimal MaxValue { get { return CalculateValue(MinRegValue); } }

        /// <summary>
        /// Register 255 gives the smallest value, and this bound uses MathExtensions.Ceiling in
        /// place of Round. Example: with weight 0.01 the unrounded figure is 120 / 255 × 10 ≈ 4.71,
        /// while MaxValue from register 1 is 1200.
        /// </summary>
        public decimal MinValue { get { return CalculateValue(MaxRegValue, MathExtensions.Ceiling); } }

        /// <summary>
        /// Fixed at 6, independent of the pulse weight.
        /// </summary>
        public virtual decimal DefaultValue
        {
            get { return 6; }
        }

        public override byte Length
        {
            get
            {
                return 1;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 11;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        protected virtual decimal PulseWeight { get; set; }

        public ThresholdStop(decimal pulseWeight)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new System.Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        protected ThresholdStop()
        {
        }

        protected override decimal OnDecode(byte[] data)
        {
            return CalculateValue(data[0]);
        }

        protected override void ValidateOnEncode(decimal value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinValue, MaxValue, value);
        }

        protected override byte[] OnEncode(decimal value)
        {
            var regValue = CalculateRegValue(value);
            return new[] { regValue };
        }

        public byte CalculateRegValue(decimal value)
        {
            // Inverse of CalculateValue, clamped to 1..255. Example: weight 0.01 and value 6 give
            // 120 / 6 × 10 = 200.
            var number = MathExtensions.Round(120/value*(PulseWeight*1000), 0);
            if (number > MaxRegValue)
            {
                number = MaxRegValue;
            }
            if (number < MinRegValue)
            {
                number = MinRegValue;
            }
            return (byte)number;
        }

        public decimal CalculateValue(byte rejestr)
        {
            return CalculateValue(rejestr, MathExtensions.Round);
        }

        private decimal CalculateValue(byte rejestr, System.Func<decimal, int, decimal> round)
        {
            // Register 0 is treated as 1, so the division never has a zero divisor.
            if (rejestr < MinRegValue)
            {
                rejestr = MinRegValue;
            }

            return round(120m/rejestr*(PulseWeight*1000), 0);
        }

        public override byte[] Data
        {
            protected set
            {
                // Takes the old bytes before assigning, so the event is raised only when the
                // content actually differs.
                var previousData = base.Data;
                base.Data = value;
                if (!previousData.AreEqual(Data))
                {
                    OnPropertyChanged("Data");
                }
            }
            get { return base.Data; }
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
