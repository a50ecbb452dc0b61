/*
 * Byte settings: 0x00 is the default and 0x03 gives improved sensitivity.
 */
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums
{
	public enum LnaBoost : byte
	{
		Default = 0x00,
		ImprovedSensitivity = 0x03,
	}
}
