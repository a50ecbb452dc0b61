/*
 * Holds a minimum and a maximum byte for each of three detectors; only code in this assembly can
 * set them.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	/// <summary>
	/// Zakresy przemiennika
	/// </summary>
	public class AdcRange
	{
		public byte Det1Min { get; internal set; }
		public byte Det1Max { get; internal set; }

		public byte Det2Min { get; internal set; }

		public byte Det2Max { get; internal set; }

		public byte Det3Min { get; internal set; }

		public byte Det3Max { get; internal set; }
	}
}
