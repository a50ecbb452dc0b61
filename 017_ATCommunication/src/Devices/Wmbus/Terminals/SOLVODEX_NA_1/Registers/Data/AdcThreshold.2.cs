/*
 * Holds one byte threshold per detector, settable only inside this assembly.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	/// <summary>
	/// Progi przemiennika
	/// </summary>
	public class AdcThreshold
	{
		public byte Det1 { get; internal set; }

		public byte Det2 { get; internal set; }

		public byte Det3 { get; internal set; }
	}
}
