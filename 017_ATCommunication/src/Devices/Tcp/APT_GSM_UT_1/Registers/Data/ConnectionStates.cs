/*
 * Byte codes 0x00 to 0x07 for connection progress, ordered from Offline up to Connected.
 */
namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	public enum ConnectionStates : byte 
	{
		Offline = 0x00,
		SimCardNotReady = 0x01,
		SearchingConnection = 0x02,
		ConnectionRegistered = 0x03,
		ActivatingConnection = 0x04,
		ConnectionActivated = 0x05,
		Connecting = 0x06,
		Connected = 0x07
	}
}
