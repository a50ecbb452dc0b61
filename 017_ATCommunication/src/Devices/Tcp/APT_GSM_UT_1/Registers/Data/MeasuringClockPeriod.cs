/*
 * Byte codes 0x00 to 0x0F select one of sixteen periods, from 10 seconds up to 24 hours; each code
 * is longer than the one before.
 */
namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	public enum MeasuringClockPeriod : byte
	{
		Period10Sec = 0x00,
		Period30Sec = 0x01,
		Period1Min = 0x02,
		Period2Min = 0x03,
		Period5Min = 0x04,
		Period10Min = 0x05,
		Period15Min = 0x06,
		Period20Min = 0x07,
		Period30Min = 0x08,
		Period1Hour = 0x09,
		Period2Hours = 0x0a,
		Period4Hours = 0x0b,
		Period6Hours = 0x0c,
		Period8Hours = 0x0d,
		Period12Hours = 0x0e,
		Period24Hours = 0x0f
	}
}
