/*
 * Holds one coil address and its on/off state, and is used in the multiple-coil request lists.
 */
using AT.Communication.Protocols.Modbus.Rtu;

namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
	public class CoilBitPair
	{
		public ushort CoilNumber;
		public bool IsOn;

		public CoilBitPair(ushort coilNumber, bool isOn)
		{
			CoilNumber = coilNumber;
			IsOn = isOn;
		}
	}
}
