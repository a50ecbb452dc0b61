/*
 * Stores a one-byte period from 1 to 255 that FlowSec divides by. It raises PropertyChanged when
 * its stored bytes change, so FlowSec can finish a decode that earlier lacked this data.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class PeriodFlowSec : RegisterDecimal, INotifyPropertyChanged
    {
        public decimal DefaultValue
        {
            get
            {
                return MinValue;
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
                var oldValue = base.Data;
                base.Data = value;
                // The event fires only when the new bytes differ from the old ones, which spares
                // FlowSec needless re-decodes.
                if (!oldValue.AreEqual(Data))
                {
                    OnPropertyChanged("Data");
                }
            }
        }

        public override decimal MaxValue
        {
            get
            {
                return 255;
            }
        }

        public override decimal MinValue
        {
            get
            {
                return 1;
            }
        }

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number { get { return 0x08; } }

        public override bool IsReadOnly
        {
            get { return false; }
        }        

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override decimal OnDecode(byte[] data)
        {
            return data[0];
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Refusing 0 here keeps FlowSec's divisor nonzero for any period written through this
            // register.
            if (value < MinValue || value > MaxValue)
            {
                throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));
            }
            // The decimal-to-byte cast drops fractions, so 12.7 is written as 12.
            return new byte[] { (byte)value };
        }
    }
}
