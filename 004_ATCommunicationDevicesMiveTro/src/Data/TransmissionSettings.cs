/*
 * Holds a 10-byte transmission-settings register made of five SettingMode values, two bytes each.
 * Decode hands each 2-byte slice to SettingMode.Decode and passes the results to the constructor.
 * Encode asks each mode to write itself at its matching offset. The offsets in Decode and Encode
 * must stay aligned, or values shift between slots.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class TransmissionSettings : IRegister
	{
		int IRegister.DataLength
		{
			get { return 10; }
		}

		Register IRegister.Register
		{
			get { return Register.TransmissionSettings; }
		}

		public SettingMode FirstMode { get; private set; }

		public SettingMode SecondMode { get; private set; }

		public SettingMode DaysOfWeekMode { get; private set; }

		public SettingMode DaysOfMonthMode { get; private set; }

		public SettingMode MonthsMode { get; private set; }

		/// <summary>
		/// All five modes must be non-null, because Encode calls each one without checking.
		/// </summary>
		public TransmissionSettings(SettingMode firstMode, SettingMode secondMode, SettingMode daysOfWeekMode,
			SettingMode daysOfMonthMode, SettingMode monthsMode)
		{
			if (firstMode == null)
				throw new ArgumentNullException("firstMode");
			if (secondMode == null)
				throw new ArgumentNullException("secondMode");
			if (daysOfWeekMode == null)
				throw new ArgumentNullException("daysOfWeekMode");
			if (daysOfMonthMode == null)
				throw new ArgumentNullException("daysOfMonthMode");
			if (monthsMode == null)
				throw new ArgumentNullException("monthsMode");

			FirstMode = firstMode;
			SecondMode = secondMode;
			DaysOfWeekMode = daysOfWeekMode;
			DaysOfMonthMode = daysOfMonthMode;
			MonthsMode = monthsMode;
		}

		public static TransmissionSettings Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			if ((index < 0) || (encodedData.Length < index + 10))
				throw new ArgumentException("index");

			// Slot offsets: the first mode is at 0, the second at 2, days of week at 4, days of
			// month at 6 and months at 8.
			var firstMode = SettingMode.Decode(encodedData, index);
			var secondMode = SettingMode.Decode(encodedData, index + 2);
			var daysOfWeekMode = SettingMode.Decode(encodedData, index + 4);
			var daysOfMonthMode = SettingMode.Decode(encodedData, index + 6);
			var monthsMode = SettingMode.Decode(encodedData, index + 8);

			return new TransmissionSettings(firstMode, secondMode, daysOfWeekMode, daysOfMonthMode, monthsMode);
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			// The whole 10-byte span is checked here, so every SettingMode call below gets an
			// offset that fits the buffer.
			if ((index < 0) || (destination.Length < index + 10))
				throw new ArgumentException("index");

			FirstMode.Encode(destination, index);
			SecondMode.Encode(destination, index + 2);
			DaysOfWeekMode.Encode(destination, index + 4);
			DaysOfMonthMode.Encode(destination, index + 6);
			MonthsMode.Encode(destination, index + 8);
		}
	}
}
