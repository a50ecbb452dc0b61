/*
 * Maps a one-byte register to a signal-strength threshold with a linear formula and writes it back
 * with the inverse formula. Encoding accepts only values from -100 to -80.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class RssiThreshold : Register<Decimal>
    {
        #region Properties

        public Decimal MaxValue
        {
            get
            {
                return -80;
            }
        }

        public Decimal MinValue
        {
            get
            {
                return -100;
            }
        }

        public Decimal DefaultValue
        {
            get
            {
                return -94;
            }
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
                return 0x13; //19
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Example: byte 41 gives (41 + 11) / 2 - 120 = -94. An odd sum is truncated toward zero by
        /// the Int16 cast, so byte 42 gives -93.5 and then -93.
        /// </summary>
        protected override Decimal OnDecode(Byte[] data)
        {
            var value = (Decimal)data[0];
            return (Int16) (((value + 11)/2 - 120));
        }

        /// <summary>
        /// Inverse of decode: -94 encodes to 41, and the allowed range -100 to -80 maps to bytes 29
        /// to 69.
        /// </summary>
        protected override Byte[] OnEncode(Decimal value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));

            }
            return new Byte[]{(Byte) ( (value + 120) * 2 - 11)};
        }

        #endregion Methods
    }
}
