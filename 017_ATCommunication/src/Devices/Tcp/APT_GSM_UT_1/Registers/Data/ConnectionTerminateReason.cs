/*
 * Byte codes for why a connection ended. Codes 0x00 to 0x0B are consecutive, then 0xFD to 0xFF
 * follow; any other raw byte casts to an unnamed value.
 */
namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	public enum ConnectionTerminateReason : byte 
	{
		ConnectionWasNotTerminated = 0x00,
		NfcCommand = 0x01,
		ServerCommand = 0x02,
		ConnectionTimeout = 0x03,
		OperatorOrEthernetError = 0x04,
		ServerConnectionFailed = 0x05,
		GprsActivationFailed = 0x06,
		ConnectionWasntTerminated = 0x07,
		NoCoverageOfGsm = 0x08,
		SimCardError = 0x09,
		ModemActivationError = 0x0A,
		ConnectionActivationFailed = 0x0B,
		ModemTurnedOff = 0xFD,
		ConnectionTerminatedByTestProcedure = 0xFE,
		UnknownError = 0xFF
	}
}
