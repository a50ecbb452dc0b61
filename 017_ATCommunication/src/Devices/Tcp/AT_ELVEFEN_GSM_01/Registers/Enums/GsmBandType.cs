/*
 * Byte codes 0x00 to 0x05 that choose a band mode; 0x05 selects all.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums
{
	public enum GsmBandType : byte
	{
		PgsmMode = 0x00,
		DcsMode = 0x01,
		PcsMode = 0x02,
		EgsmDcsMode = 0x03,
		Gsm850PcsMode = 0x04,
		All = 0x05
	}
}
