/*
 * Holds a flow threshold, printed in m³/h, and a byte counter that ToString reports as the number
 * of occurrences.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Zdarzenie APA2: rozbiórka instalacji
    /// </summary>
    public class MaxFlowThreshold
    {
        public decimal Threshold { get; set; }

        public byte Counter;

        public override string ToString()
        {
            return string.Format("próg: {0} m³/h, liczba wystąpień: {1}", Threshold, Counter);
        }
    }
}
