/*
 * Base for models that fill themselves in from a raw byte array.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	public abstract class DecodingDataBase
	{
		internal abstract void Decode(byte[] encodedData);
	}
}
