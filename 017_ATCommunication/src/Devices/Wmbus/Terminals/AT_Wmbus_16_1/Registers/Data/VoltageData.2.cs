/*
 * Holds two optional voltages; a null one prints as a bare "V" in ToString.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class VoltageData
	{
		public Decimal? V1;

		public Decimal? V2;

		public override string ToString()
		{
			return string.Format("{0:0.#}V, {1:0.#}V", V1, V2);
		}
	}
}
