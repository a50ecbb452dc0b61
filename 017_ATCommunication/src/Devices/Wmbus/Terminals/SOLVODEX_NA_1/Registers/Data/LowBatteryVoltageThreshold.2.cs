namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	/// <summary>
	/// Progi bateryjne
	/// </summary>
	public class LowBatteryVoltageThreshold
	{
		/// <summary>
		/// Rekomendowane napięcie niskie = 3,25 V (do 255)
		/// </summary>
		public decimal ThresholdV1 { get; set; }

		/// <summary>
		/// Rekomendowane napięcie bardzo niskie = 3,05 V (do 255)
		/// </summary>
		public decimal ThresholdV2 { get; set; }

        public override string ToString()
        {
            return string.Format("V1: {0}, V V2: {1} V", ThresholdV1, ThresholdV2);
        }
    }
}
