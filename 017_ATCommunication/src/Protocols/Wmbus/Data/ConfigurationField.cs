/*
 * Holds a two-byte configuration word and exposes its bit fields as properties that read and write
 * that array in place. Every property goes through Signature, which allocates the array on first
 * use because a default struct holds a null field. Once allocated, any copy of the struct shares
 * the same array. Several properties cover the same bits, so writing one changes the others.
 */
using Apt.Utils.Conversion;
using System.Text;

namespace AT.Communication.Protocols.Wmbus.Data
{
    public struct ConfigurationField
    {
        //2 byte
        private byte[] _signature;

        public byte[] Signature
        {
            get { return _signature ?? (_signature = new byte[2]); }
            // Copies only the first two bytes of value into the existing array, so value needs at
            // least two elements and any later bytes are ignored.
            set
            {
                if (_signature == null)
                {
                    _signature = new byte[2];
                }
                _signature[0] = value[0];
                _signature[1] = value[1];
            }
        }

        public ushort ConfWord
        {
            get { return BitConverterExtension.ToUInt16(Signature, 0, true); }
            set { Signature = BitConverterExtension.GetBytes(value, true); }
        }

        public EncryptionModes EncryptionMode
        {
            get { return (EncryptionModes)(Signature[1] & 0x0f); }
            // The upper nibble is kept and the value is ORed in without a mask, so a mode must fit
            // in four bits.
            set { Signature[1] = (byte)((Signature[1] & 0xf0) | ((byte)value)); }
        }

        public byte NumberOfEncryptedBlocks
        {
            get { return (byte)(Signature[0] >> 4); }
            // Bits above the fourth are lost in the byte cast; for example, 3 makes the upper
            // nibble 0x3 and leaves the lower nibble as it was.
            set { Signature[0] = (byte)((Signature[0] & 0x0f) | (value << 4)); }
        }

        public byte NumberOfEncryptedBytes
        {
            // Uses the whole first byte, so it overlaps NumberOfEncryptedBlocks, HopCounter and
            // ContentOfMessage.
            get { return Signature[0]; }
            set { Signature[0] = value; }
        }

        public bool HopCounter
        {
            get { return (Signature[0] & 0x01) == 0x01; }
            set { Signature[0] = value ? (byte)(Signature[0] | 0x01) : (byte)(Signature[0] & 0xfe); }
        }

        public byte ContentOfMessage
        {
            // Reads bits 2 and 3 of the first byte; a byte of 0x0C gives 3.
            get { return (byte)((Signature[0] >> 2) & 0x03); }
            set { Signature[0] = (byte)((Signature[0] & 0xf3) | ((value & 0x03) << 2)); }
        }

        public bool Accesibility
        {
            get { return (Signature[1] & 0x40) == 0x40; }
            set { Signature[1] = value ? (byte)(Signature[1] | 0x40) : (byte)(Signature[1] & 0xbf); }
        }

        public bool Synchronus
        {
            get { return (Signature[1] & 0x20) == 0x20; }
            set { Signature[1] = value ? (byte)(Signature[1] | 0x20) : (byte)(Signature[1] & 0xdf); }
        }

        public bool BidirectionalCommunication
        {
            get { return (Signature[1] & 0x80) == 0x80; }
            set { Signature[1] = value ? (byte)(Signature[1] | 0x80) : (byte)(Signature[1] & 0x7f); }
        }

        public AccesibilityOfMeter AccesibilityOfMeter
        {
            // Reads the top two bits of the second byte, which are the same bits that Accesibility
            // and BidirectionalCommunication use.
            get { return (AccesibilityOfMeter)(Signature[1] >> 6); }
            set { Signature[1] = (byte)((Signature[1] & ~0xC0) | (((byte)value) & 0x03) << 6); }
        }
    }
}
