using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
	public class ProgramerSerialNumber
	{
		#region Public properties
		public Byte SetNumber { get; set; }

		public UInt16 FabricalNumber { get; set; }

		public Byte NumberInSet { get; set; }

		public UInt16 SerialRegister { get; set; }
		#endregion

		#region Construtors
		/// <summary>
		/// Saves device serial number high and low byte and
		/// calcukates set number, fabrical number, number in set.	 
		/// </summary>
		/// <param name="serialRegister"></param>
		public ProgramerSerialNumber(UInt16 serialRegister)
		{
			// The value is split in decimal, not as BCD nibbles. For 12345, NumberInSet is 45,
			// SetNumber is 3 and FabricalNumber is 12.
			SerialRegister = serialRegister;
			UInt16 BCD_Num;

			BCD_Num = (UInt16)(SerialRegister % 100);

			NumberInSet = (byte)BCD_Num;

			BCD_Num = (UInt16)(SerialRegister / 100);

			var BCD_SetFabNum = (UInt16)(BCD_Num % 10);

			SetNumber = (byte)BCD_SetFabNum;

			BCD_Num = (UInt16)(BCD_Num / 10);

			FabricalNumber = BCD_Num;
		}
		#endregion
	}
}
