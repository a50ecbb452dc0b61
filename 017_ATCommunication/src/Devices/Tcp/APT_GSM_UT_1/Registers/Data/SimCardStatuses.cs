/*
 * Byte codes for SIM state; 0x00 means the card is ready.
 */
namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	public enum SimCardStatuses : byte
	{
		SimCardReady = 0x00,
		PinRequest = 0x01,
		PukRequest = 0x02,
		SimCardNotReady = 0x03,
		SimCardMissing = 0x04
	}
}
