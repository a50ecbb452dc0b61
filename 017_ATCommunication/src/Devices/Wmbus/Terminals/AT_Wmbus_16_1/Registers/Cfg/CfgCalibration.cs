/*
 * Maps the one-byte writable register 182 to a signed calibration offset stored as a count of
 * 0.397 steps. Decoding reads the byte as sbyte and multiplies, so a step of -2 gives -0.794.
 * Encoding accepts only values from -50.8 to +50.4, divides by 0.397 and truncates toward zero.
 * For example, 1.0 becomes step 2, which reads back as 0.794.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgCalibration : Register<decimal>
    {
        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 182; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override decimal Value { get; protected set; }

        public decimal MaxValue
        {
            get { return +50.4m; }
        }

        public decimal MinValue
        {
            get { return -50.8m; }
        }

        protected override decimal OnDecode(byte[] data)
        {
            sbyte step = (sbyte) data[0];
            decimal value = (decimal) step*0.397m;
            return value;
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            // The limits stay inside the sbyte range. -50.8/0.397 ≈ -127.96 truncates to -127, and
            // 50.4/0.397 ≈ 126.95 truncates to 126.
            var step = (sbyte) (value/0.397m);
            byte[] resultData = {(byte) step};
            return resultData;
        }
    }
}
