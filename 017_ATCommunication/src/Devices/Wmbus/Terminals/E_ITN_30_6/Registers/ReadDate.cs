using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using AT.Communication.Protocols.Wmbus.Parameters;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers
{
	/// <summary>
	/// Дата снятия показаний прибора.
	/// </summary>
	public class ReadDate : Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers.ReadDate
	{
		/// <summary>
		/// Получает число значащих байтов в числе.
		/// </summary>
		public override byte Length => 2;

		/// <summary>
		/// Получает байт с кодом регистра.
		/// </summary>
		public override byte Number => (byte)MelmerelCommand.ReadoutDate;

		/// <summary>
		/// Получает значение, указывающее, что регистр только для чтения.
		/// </summary>
		public override bool IsReadOnly => true;

		/// <summary>
		/// Декодирует данные.
		/// </summary>
		/// <param name="data"> Данные. </param>
		protected override DateTime OnDecode(byte[] data)
		{
			// Packed date: bits 0-4 of byte 0 hold the day, bits 5-7 of byte 0 plus bit 0 of byte
			// 1 hold the month, bits 1-7 of byte 1 hold years since 2000.
			var day = data[0] & 0x1F;
			var month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);
			var year = ((data[1] & 0xFE) >> 1) + 2000;
			// A day or month of zero, or a month above 12, makes the DateTime constructor throw.
			return new DateTime(year, month, day);
		}

		/// <summary>
		/// Кодирует данные.
		/// </summary>
		/// <param name="value"> Значение. </param>
		protected override byte[] OnEncode(DateTime value)
		{
			var data = new byte[2];
			byte day = (byte)value.Day;
			byte month = (byte)value.Month;
			// Only 7 bits are kept for the year, so years 2000 to 2127 round-trip; 2024 is stored
			// as 24.
			byte year = (byte)((value.Year - 2000) & 0x7F);
			data[0] = day;
			data[0] |= (byte)(month << 5);
			// The month's fourth bit goes into bit 0 of byte 1, so month 12 gives byte 0 bits 5-7
			// = 4 and byte 1 bit 0 = 1.
			data[1] = (byte)(month >> 3);
			data[1] |= (byte)(year << 1);
			return data;
		}
	}
}
