/*
 * Exposes the read-only, one-byte register 48 as SnifferConfigFlags. Decoding casts the first byte
 * to the flag enum, and encoding returns a one-element byte array.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Registers;
using AT.Conversion;
using AT.Core;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class SnifferConfig : Register<SnifferConfigFlags>
    {
        #region Properties - Overrides

        public sealed override byte Length
        {
            set { }
            get { return 1; }
        }
        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 48; }
        }

        #endregion

        #region Methods
        
        protected override SnifferConfigFlags OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // The cast keeps any bit pattern, including bits that match no named flag.
            return (SnifferConfigFlags)data[0];
        }

        protected override byte[] OnEncode(SnifferConfigFlags value)
        {
            return new[] { (byte)Value };
        }

        #endregion

    }
}
