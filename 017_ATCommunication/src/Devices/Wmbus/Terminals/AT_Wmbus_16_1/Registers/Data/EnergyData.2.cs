/*
 * Holds two decimals; ToString prints each with at most one decimal place.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class EnergyData
	{
		public decimal Value1;

		public decimal Value2;

		public override string ToString()
		{
			return string.Format("{0:0.#}mC; {1:0.#}uAh, ", Value1, Value2);
		}
	}
}
