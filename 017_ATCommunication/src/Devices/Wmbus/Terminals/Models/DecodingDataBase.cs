/*
 * Base for models whose fields are filled by decoding a raw byte array.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public abstract class DecodingDataBase
    {
        internal abstract void Decode(byte[] encodedData);
    }
}
