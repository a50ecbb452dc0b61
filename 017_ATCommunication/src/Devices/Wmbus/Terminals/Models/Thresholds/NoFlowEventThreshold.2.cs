namespace AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds
{
	/// <summary>
	/// Holds the no-flow detection settings and has no encoding of its own.
	/// </summary>
	public class NoFlowEventThreshold
	{
		// Czas pomiaru
		public byte MeasurementTime;

		// Próg wykrywania zdarzenia ”brak przepływu”
		public decimal VolumePerDay;

		// Objętość na czas pomiaru
		public decimal VolumePerMeasurement;

		public override string ToString()
		{
			return string.Format("objętość/dzień: {0} objętość/czas pomiaru: {1} czas pomiaru: {2}",
					VolumePerDay, VolumePerMeasurement, MeasurementTime);
		}
	}
}
