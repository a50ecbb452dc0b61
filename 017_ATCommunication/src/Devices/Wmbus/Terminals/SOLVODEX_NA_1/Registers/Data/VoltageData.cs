/*
 * Three optional voltages printed with at most one decimal place, so 3.61 prints as 3.6V, while a
 * null prints as a bare V.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class VoltageData
    {
        public decimal? V1;
        public decimal? V2;
        public decimal? V3;

        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("{0:0.#}V, {1:0.#}V, {2:0.#}V", V1, V2, V3);
        }

        #endregion
    }
}
