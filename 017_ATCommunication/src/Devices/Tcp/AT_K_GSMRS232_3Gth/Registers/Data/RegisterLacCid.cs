/*
 * Decodes a read-only LAC/CID register whose payload is 4 or 6 bytes: a 2-byte LAC followed by a
 * 2- or 4-byte CID. The decoded size is kept so Length reports the bytes actually used; encoding
 * is not supported.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers.Data
{
    public abstract class RegisterLacCid : Register<GsmLacCid>
    {
        /// <summary>
        /// Holds MaxLength (6) until a decode stores the real payload size.
        /// </summary>
        private byte _length;

        public byte MaxLength { get { return 0x6; } }
        
        /// <summary>
        /// Pobiera liczbę bajtów, jaką rejestr zajmuje w ramce.
        /// </summary>
        public override byte Length
        {
            get { return this._length; }
            // Writes are ignored, so only OnDecode changes the length.
            set { }
        }

        protected RegisterLacCid()
        {
            this._length = this.MaxLength;
        }

        protected override GsmLacCid OnDecode(byte[] data)
        {
            if (data.Length != 4 && data.Length != 6)
            {
                throw new FormatException(string.Format("Invalid data length, current count: {0}.", data.Length));
            }

            this._length = (byte)data.Length;

            // With 6 bytes the CID is read from bytes 2-5; with 4 bytes it is read from bytes 2-3.
            var result = new GsmLacCid() { Lac = data.ToUInt16(0) };

            if (this._length == 6)
            {
                result.Cid = data.ToUInt32(2);
            }

            if (this._length == 4)
            {
                result.Cid = data.ToUInt16(2);
            }
            
            return result;
        }

        protected override byte[] OnEncode(GsmLacCid value)
        {
            throw new NotSupportedException();
        }
    }
}
