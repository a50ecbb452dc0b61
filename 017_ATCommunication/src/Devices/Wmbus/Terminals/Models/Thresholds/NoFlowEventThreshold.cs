/*
 * Holds no-flow event limits: a measurement time plus volumes per day and per measurement, which
 * ToString lists.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds
{
    public class NoFlowEventThreshold
    {
        public byte MeasurementTime;
        public decimal VolumePerDay;
        public decimal VolumePerMeasurement;

        public override string ToString()
        {
            return string.Format("objętość/dzień: {0} objętość/czas pomiaru: {1} czas pomiaru: {2}", VolumePerDay,
                VolumePerMeasurement, MeasurementTime);
        }
    }
}
