namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	/// <summary>
	/// Zegar
	/// </summary>
	public class ClockCalibration
	{
		/// <summary>
		/// Clock correction of OffsetInSeconds applied every PeriodInHours; the constructor does
		/// not check the documented ranges.
		/// </summary>
		public ClockCalibration(sbyte offsetInSeconds, byte periodInHours)
		{
			this.PeriodInHours = periodInHours;
			this.OffsetInSeconds = offsetInSeconds;
		}

		/// <summary>
		/// Offset zegara w sekundach, -50 - +50
		/// </summary>
		public sbyte OffsetInSeconds { get; private set; }

		/// <summary>
		/// Periodyczność korekty w godzinach, 24 - 84 godzin
		/// </summary>
		public byte PeriodInHours { get; private set; }
	}
}
