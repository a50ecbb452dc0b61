/*
 * Holds a flow threshold in dm³/h and a volume in whole dm³, as ToString labels them.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class MinFlowEventThreshold
    {
        public decimal Threshold { get; set; }

        public uint Volume;

        public override string ToString()
        {
            return string.Format("próg: {0} dm³/h, objętość: {1} dm³", Threshold, this.Volume);
        }
    }
}
