/*
 * Byte codes 0x00 to 0x0F. Codes 0x00 to 0x0D step from 1 hour to 10 days, while 0x0E and 0x0F
 * pick the first or last day of the month.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums
{
	public enum TransmissionClockPeriod : byte
	{
		Period1Hour = 0x00,
		Period2Hours = 0x01,
		Period4Hours = 0x02,
		Period6Hours = 0x03,
		Period8Hours = 0x04,
		Period12Hours = 0x05,
		Period24Hours = 0x06,
		Period2Days = 0x07,
		Period3Days = 0x08,
		Period4Days = 0x09,
		Period5Days = 0x0a,
		Period6Days = 0x0b,
		Period7Days = 0x0c,
		Period10Days = 0x0d,
		PeriodFirstDayOfMonth = 0x0e,
		PeriodLastDayOfMonth = 0x0f
	}
}
