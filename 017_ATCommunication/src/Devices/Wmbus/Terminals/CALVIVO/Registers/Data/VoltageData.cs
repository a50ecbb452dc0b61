/*
 * Holds three optional voltages. ToString prints each with at most one decimal and shows a null
 * one as blank.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public class VoltageData
	{
		public decimal? V1;
		public decimal? V2;
		public decimal? V3;

	    public override string ToString()
	    {
	        return String.Format("{0:0.#}V, {1:0.#}V, {2:0.#}V", V1, V2, V3);
	    }
	}
}
