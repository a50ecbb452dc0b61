/*
 * Event handling choice: none, or deleting flags with or without details.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures
{
	public enum EventsSetting
	{
		None = 0x00,
		DeleteEventFlagsAndDetails = 0x01,
		DeleteEventFlags = 0x02,
	}
}
