/*
 * Reads and sets bit 7 (0x80), which marks that another extension byte follows; for example,
 * Set(0x13, true) gives 0x93.
 */
namespace AT.Communication.Protocols.Wmbus.Parameters
{
	public static class ExtensionBit
	{
		public static bool HasExtension(byte b)
		{
			return (b & 0x80) == 0x80;
		}

		public static byte Set(byte b, bool value)
		{
			if (value == false)
				return (byte)(b & 0x7F); // remove MSB

			else
				return (byte)(b | 0x80); // add MSB
		}
	}
}
