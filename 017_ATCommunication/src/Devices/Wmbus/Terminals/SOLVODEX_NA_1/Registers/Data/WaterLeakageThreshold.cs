/*
 * Pairs a leakage Threshold with a Duration. ToString prints the threshold first with the dm³/h
 * unit, then the duration in h, under Polish labels.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class WaterLeakageThreshold
    {
        public ushort Duration { get; set; }
        public decimal Threshold { get; set; }

        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("próg: {0} dm³/h, czas trwania: {1} h", Threshold, Duration);
        }

        #endregion
    }
}
