/*
 * Converts register 27, one signed byte, to and from an offset in steps of 1.59, so the accepted
 * range is -201.93 to 201.93.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using AT.Communication.Registers;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class FrequencyOffset : Register<decimal>
    {
        public decimal MaxValue
        {
            get { return CalculateValue(127); }
        }
        public decimal MinValue
        {
            get { return CalculateValue(-127); }
        }

        private const decimal Multiplier = 1.59M;
        
        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 27; }
        }

        public override bool IsReadOnly
        {
            get { return  false; }
        }

        private decimal CalculateValue(sbyte rawValue)
        {
            return rawValue * Multiplier;
        }
        protected override decimal OnDecode(byte[] data)
        {
            // The byte is read as signed: 0xFF becomes -1, or -1.59, and 0x80 gives -203.52, below
            // MinValue.
            var valkRaw = (sbyte)data[0];

            return CalculateValue(valkRaw);
        }

        protected override byte[] OnEncode(decimal value)
        {
            if ( value > MaxValue || value < MinValue )
            {
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));
            }


            // Division followed by the sbyte cast truncates toward zero: 5.0 gives 3.14, which is
            // stored as 3 and reads back as 4.77.
            var  buff = (sbyte)(value / Multiplier);
            return new [] { (byte)buff};
        }
    }
}
