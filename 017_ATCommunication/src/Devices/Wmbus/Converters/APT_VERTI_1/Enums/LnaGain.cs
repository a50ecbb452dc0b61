/*
 * LnaGain holds signed steps, and LnaGainCodes pairs each name with a code from 1 to 6. A numeric
 * cast between them maps Zero to an unnamed 0.
 */
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums
{
	public enum LnaGain : sbyte
	{
		Zero = 0x00,
		Minus6 = unchecked(-6),
		Minus12 = unchecked(-12),
		Minus24 = unchecked(-24),
		Minus36 = unchecked(-36),
		Minus48 = unchecked(-48)
	}

	internal enum LnaGainCodes
	{
		Zero = 0x01,
		Minus6 = 0x02,
		Minus12 = 0x03,
		Minus24 = 0x04,
		Minus36 = 0x05,
		Minus48 = 0x06,
	}
}
