/*
 * Holds three values fixed at construction: a byte measurement time and two volumes. ToString
 * prints the per-day volume first, then VolumePerMeasurement, and MeasurementTime last, labelled
 * as a number of idle days.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public class NoFlowEventThreshold
    {
		public NoFlowEventThreshold(byte measurementTime, decimal volumePerDay, decimal volumePerMeasurement)
		{
			this.MeasurementTime = measurementTime;
			this.VolumePerDay = volumePerDay;
			this.VolumePerMeasurement = volumePerMeasurement;
		}

		public byte MeasurementTime { get; private set; }

		public decimal VolumePerDay { get; private set; }

		public decimal VolumePerMeasurement { get; private set; }
        
        public override string ToString()
        {
            return string.Format("objętość w ciągu dnia: {0} objętość w ciągu zadanej liczby dni: {1} liczba dni postoju: {2}", VolumePerDay, VolumePerMeasurement, MeasurementTime);
        }
    }
}
