/*
 * An immutable pair of image size and 16-bit CRC, which Na1VerifyImageCommand writes as six bytes.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
    public class VerifyImage
    {
        public uint Size { get; }

        public ushort Crc { get; }

        public VerifyImage(uint size, ushort crc)
        {
            Size = size;
            Crc = crc;
        }
    }
}
