namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	/// <summary>
	/// Rekomendowane progi wywołania zdarzeń
	/// </summary>
	public class WaterLeakageThreshold
	{
		/// <summary>
		/// Threshold in dm³/h; Duration in hours.
		/// </summary>
		public decimal Threshold { get; set; }

	    /// <summary>
	    /// in hours, 1...20
	    /// </summary>
		public ushort Duration { get; set; }

        public override string ToString()
        {
            return string.Format("próg: {0} dm³/h, czas trwania: {1} h", Threshold, Duration);
        }
    }
}
