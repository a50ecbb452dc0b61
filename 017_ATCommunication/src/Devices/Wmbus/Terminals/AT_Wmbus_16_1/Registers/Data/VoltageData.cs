/*
 * Holds two optional voltages. ToString prints each with at most one decimal place, and a null
 * prints as empty text before V.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    public class VoltageData
    {
        public decimal? V1;
        public decimal? V2;

        public override string ToString()
        {
            return String.Format("{0:0.#}V, {1:0.#}V", V1, V2);
        }
    }
}
