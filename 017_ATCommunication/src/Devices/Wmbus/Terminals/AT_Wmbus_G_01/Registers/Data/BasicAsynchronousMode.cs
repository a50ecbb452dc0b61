/*
 * Holds two 16-bit values and a start and stop hour, all fixed by the constructor and stored as
 * passed, with no range checking.
 */
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
	public class BasicAsynchronousMode
	{
		public ushort Ak
		{
			get;
			private set;
		}

		public ushort Ad
		{
			get;
			private set;
		}

		public byte StHour
		{
			get;
			private set;
		}

		public byte SpHour
		{
			get;
			private set;
		}

		public BasicAsynchronousMode(ushort ak, ushort ad, byte stHour, byte spHour)
		{
			Ad = ad;
			Ak = ak;
			StHour = stHour;
			SpHour = spHour;
		}
	}
}
