/*
 * Sparse register codes: identity at 0x01 to 0x03, then status and voltage, GSM data at 0x2_, and
 * servers at 0x90 to 0x93.
 */
namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth
{
	public enum RegisterCodes
	{
		DeviceSoftwareVersion = 0x01,
		DeviceHardwareVersion = 0x02,
		DeviceSerialNumber = 0x03,
		StatusFlags = 0x06,
		DeviceVoltage = 0x08,
		GsmImei = 0x22,
		GsmIccid = 0x23,
		GsmRssi = 0x26,
		GsmLacCid = 0x27,
		BasicServer = 0x90,
		AssistantServer = 0x91,
		DefaultServer = 0x92,
		ProgramServer = 0x93,
	}
}
