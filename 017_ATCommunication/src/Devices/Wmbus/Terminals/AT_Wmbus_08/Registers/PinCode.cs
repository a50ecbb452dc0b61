/*
 * Stores a writable PIN as a four-byte unsigned register. Encoding rejects values above MaxValue,
 * while decoding returns whatever the device holds without any range check.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class PinCode : Register<UInt32>
    {
        #region Properties

        public UInt32 MinValue
        {
            get { return 0; }
        }

        public UInt32 MaxValue
        {
            get { return 9999; }
        }

        public UInt32 DefaultValue
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Both ToUInt32 and GetBytes receive this flag, so reading and writing use the same
        /// byte-order setting.
        /// </summary>
        protected Boolean IsLittleEndian
        {
            get
            {
                return false;
            }
        }

        public override byte Length
        {
            get
            {
                return 4;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 0x35; //53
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
        /// Reads four bytes from offset 0; a stored value above 9999 is returned unchanged.
        /// </summary>
        protected override UInt32 OnDecode(Byte[] data)
        {
            return data.ToUInt32(0, IsLittleEndian);
        }

        protected override byte[] OnEncode(uint value)
        {
            // Example: 9999 is encoded, while 10000 throws ArgumentOutOfRangeException before any
            // bytes are produced.
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));

            }
            return value.GetBytes(IsLittleEndian);
        }
        #endregion Methods

    }
}
