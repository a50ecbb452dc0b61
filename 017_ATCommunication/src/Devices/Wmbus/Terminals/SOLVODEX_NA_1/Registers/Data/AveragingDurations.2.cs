/*
 * Byte codes choosing averaging over 10 or 100 seconds.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public enum AveragingDurations : byte
	{
		Seconds10 = 0x00,
		Seconds100 = 0x01
	}
}
