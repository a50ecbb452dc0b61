/*
 * Error codes counting up from Ok at 0, so each later name is one above the previous.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures
{
	public enum NfcVErrorCodes
	{
		Ok = 0x00,
		I2CStart,
		I2CAdres,
		I2CTra,
		I2CRx,
		I2CTx,
		I2CStop,
		I2CTprog,
		NfcL,
		NfcC,
		NfcCrc,
		ReadOvf,
		ReadReg,
		WriteOvf,
		WriteReg,
		WriteL,
		WriteErr,
		WriteRw
	}
}
