/*
 * Holds register number 8 as a single byte from 1 to 255, decoded and encoded as a decimal.
 * Encoding rejects values outside that range. Setting the raw data raises PropertyChanged only
 * when the bytes change.
 */
using System;
using System.ComponentModel;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class PeriodFlowSec : RegisterDecimal, INotifyPropertyChanged
    {    
        public decimal DefaultValue { get { return MinValue; } }

        public override decimal MaxValue { get { return new decimal(255); } }
        public override decimal MinValue { get { return decimal.One; } }

        public override byte Length { get { return 1; } set { } }

        public override byte Number { get { return 8; } }
        
        public override bool IsReadOnly { get { return false; } }

        /// <summary>
        /// The value is read from the first byte only.
        /// </summary>
        protected override decimal OnDecode(byte[] data)
        {
            return data[0];
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (value < MinValue || value > MaxValue) throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));
            // Casting a decimal to a byte truncates any fraction toward zero, so 2.7 is written as
            // 2.
            return new[] { (byte)value };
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
                // The old bytes are compared with the new ones, so setting identical data raises
                // no event.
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
