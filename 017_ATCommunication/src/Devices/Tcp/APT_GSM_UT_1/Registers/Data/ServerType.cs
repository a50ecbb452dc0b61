/*
 * Byte codes that choose a server; 0x00 means no connection.
 */
namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	public enum ServerType : byte
	{
		NoConnection = 0x00,
		TelemetricServer1 = 0x01,
		TelemetricServer2 = 0x02,
		TelemetricServer3 = 0x03,
		SoftwareServer = 0x04,
	}
}
