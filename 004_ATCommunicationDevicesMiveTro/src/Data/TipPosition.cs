/*
 * Packs the current and previous tip Position values into one byte and unpacks them again. The
 * register interface writes the byte that Encode() returns.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Enums;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class TipPosition : IRegister
	{
		int IRegister.DataLength
		{
			get { return 1; }
		}

		Register IRegister.Register
		{
			get { return Register.TipPosition; }
		}

		public Position CurrentTipPosition { get; private set; }

		public Position PreviousTipPosition { get; private set; }

		public TipPosition(Position currentTipPosition, Position previousTipPosition)
		{
			CurrentTipPosition = currentTipPosition;
			PreviousTipPosition = previousTipPosition;
		}

		public static TipPosition Decode(byte encodedData)
		{
			// The current position sits in bits 2-0 and the previous one in bits 5-3. Bits 7-6 are
			// ignored.
			var currentTipPosition = (Position)(encodedData & 0x07);
			var previousTipPosition = (Position)((encodedData >> 3) & 0x07);

			return new TipPosition(currentTipPosition, previousTipPosition);
		}

		public byte Encode()
		{
			// For example, current 2 and previous 5 give (5 << 3 = 0x28) | 2 = 0x2A, and
			// Decode(0x2A) returns 2 and 5.
			return (byte)(((byte)PreviousTipPosition << 3 & 0x38) | ((byte)CurrentTipPosition & 0x7F));
		}

		void IRegister.Encode(byte[] destination, int index)
		{
			// Only the upper bound of index is checked before the single write.
			if (index >= destination.Length)
				throw new ArgumentException("index");

			destination[index] = Encode();
		}
	}
}
