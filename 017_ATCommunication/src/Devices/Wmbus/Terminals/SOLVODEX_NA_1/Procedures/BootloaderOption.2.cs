/*
 * Whether a bootloader run writes and verifies, or only verifies.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
	public enum BootloaderOption
	{
		WriteAndVerification, 
		Verification
	}
}
