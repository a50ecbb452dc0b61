/*
 * Converts a one-byte device register to a decimal threshold scaled by the pulse weight, and back.
 * The formula is value = 120 / register × pulse weight × 1000, so a larger register gives a
 * smaller threshold. Decoding and the MinValue/MaxValue bounds go through the private
 * CalculateValue. Encoding first checks the value against those bounds, then inverts the formula
 * in CalculateRegValue. Changes to the stored bytes raise PropertyChanged.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Base;
using Apt.Utils.Conversion;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Resources;
using System.ComponentModel;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ThresholdStop: Register<Decimal>, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Minimalna wartość rejestru
        /// </summary>
        public const Byte MinRegValue = 1;
        /// <summary>
        /// Maksymalna wartość rejestru
        /// </summary>
        public const Byte MaxRegValue = 255;
        #endregion

        #region Properties
        /// <summary>
        /// Maksymalna wartość
        /// </summary>
        public Decimal MaxValue
        {
            // The register divides, so register 1 yields the largest value; with pulse weight 0.01
            // that is 120 × 10 = 1200.
            get
            {
                return CalculateValue(MinRegValue);
            }
        }

        /// <summary>
        /// Minimalna wartość
        /// </summary>
        public Decimal MinValue
        {
            // Register 255 yields the smallest value, rounded up. With pulse weight 0.01, 120 /
            // 255 × 10 ≈ 4.71 becomes 5, so the lower bound never falls below what the register
            // can express.
            get
            {
                return CalculateValue(MaxRegValue, MathExtensions.Ceiling);
            }
        }
        public virtual Decimal DefaultValue
        {
            get
            {
                return 6.0M;
            }
        }
        public override Byte Length
        {
            // The register is always a single byte, and the setter discards any assignment.
            get { return 1; }
            set { }
        }
        public override Byte Number
        {
            get { return 0x0B; }
        }
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        protected virtual Decimal PulseWeight { get; set; }
        #endregion
        #region Constructors
        public ThresholdStop(Decimal pulseWeight)
        {
            // PulseWeight is assigned before the check, so a zero or negative weight is stored and
            // then rejected with an exception.
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }

        }
        protected ThresholdStop() { }
        #endregion
        #region Overrides
        protected override Decimal OnDecode(Byte[] data)
        {
            return this.CalculateValue(data[0]);
        }
        protected override void ValidateOnEncode(Decimal value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinValue, MaxValue, value);
        }
        protected override Byte[] OnEncode(Decimal value)
        {
            Byte reg = CalculateRegValue(value);
            return new Byte[] { reg };
        }
        #endregion
        #region Methods
        public Byte CalculateRegValue(Decimal value)
        {
            // This inverts CalculateValue: for value 6 and pulse weight 0.01, 120 / 6 × 10 = 200,
            // and decoding 200 gives 6 again.
            Decimal reg = MathExtensions.Round((120 / value * (this.PulseWeight * 1000)), 0);
            // Clamping to 1..255 keeps Convert.ToByte from overflowing and never produces register
            // 0, which decoding treats as 1.
            if (reg > 255)
            {
                reg = 255;
            }
            if (reg < 1)
            {
                reg = 1;
            }
            return Convert.ToByte(reg);
        }

        public Decimal CalculateValue(Byte rejestr)
        {
            return CalculateValue(rejestr, MathExtensions.Round);
        }
        #endregion
        #region PrivateMethods
        private Decimal CalculateValue(Byte rejestr, Func<Decimal, Int32, Decimal> round)
        {
            // A register of 0 is raised to 1, which avoids dividing by zero.
            if(rejestr < MinRegValue)
            {
                rejestr = MinRegValue;
            }
            // The round delegate lets MinValue round up while decoding rounds normally, both to
            // zero decimals.
            return round((120M / rejestr * (PulseWeight * 1000)), 0);
        }
        #endregion
        #region INotifyPropertyChanged
        public override Byte[] Data
        {
            get
            {
                return base.Data;
            }
            protected set
            {
                // The previous bytes are kept so the event fires only when the content really
                // changes, as judged by AreEqual.
                var prev = base.Data;
                base.Data = value;
                if (!prev.AreEqual(Data))
                {
                    this.OnPropertyChanged("Data");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(String propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
