/*
 * Register address bytes grouped by high nibble: 0x0_ device identity; 0x1_ servers, reconnection
 * and reboot; 0x2_ SIM and APN settings; 0x3_ voltages and radio cell data; 0x4_ commands, debug
 * and clock; 0x5_ midlet data.
 */
namespace AT.Communication.Devices.Tcp.APT_VERTI_2
{
	public enum RegisterCodes : byte
	{
		FactoryNumber = 0x01,
		Fw = 0x02,
		Hw = 0x03,
		Imei = 0x04,
		Ccid = 0x05,
		PrimaryServer = 0x10,
		BackupServer = 0x11,
		NtpServer = 0x12,
		ReconnectInterval = 0x13,
		ReconnectLimit = 0x14,
		TimeOnBackup = 0x15,
		AutoRebootPeriod = 0x16,
		AutoRebootMinutes = 0x17,
		NextAutoRebootDate = 0x18,
		SimPin = 0x20,
		Apn = 0x21,
		ApnUser = 0x22,
		ApnPassword = 0x23,
		Dns = 0x24,
		SystemVoltage = 0x30,
		ExternalVoltage = 0x31,
		Rssi = 0x32,
		Lac = 0x33,
		Cid = 0x34,
		Smoni = 0x35,
		AtCommand = 0x40,
		DebugOptions = 0x41,
		RealTimeClock = 0x42,
		MidletVersion = 0x50,
		MidletName = 0x51,
		MidletJarUrl = 0x52,
		MidledJarSize = 0x53,
		UpdateJadUrl = 0x54
	}
}
