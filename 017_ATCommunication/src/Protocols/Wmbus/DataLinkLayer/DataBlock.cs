/*
 * Binds the generic data block base to the Crc16Wmbus checksum; both constructors only forward the
 * CRC flag and, optionally, the data.
 */
namespace AT.Communication.Protocols.Wmbus.DataLinkLayer
{
    public class DataBlock : DataBlockBase<Checksum.Crc16Wmbus>
    {
        public DataBlock(bool hasCrc)
            : base(hasCrc)
        {
        }

        public DataBlock(byte[] applicationData, bool hasCrc)
            : base(applicationData, hasCrc)
        {
        }
    }
}
