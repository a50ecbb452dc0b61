/*
 * Byte codes 0x00 to 0x06 naming what triggered a GSM transmission, with 0x00 for an unknown
 * cause.
 */
namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums
{
	public enum TriggerEvent : byte
	{
		GsmTriggeredByUnknownEvent = 0x00,
		GsmTriggeredByOpenedEnclosure = 0x01,
		GsmTriggeredByWaterFloodSensor = 0x02,
		GsmTriggeredBySampleBufferOverflow = 0x03,
		GsmTriggeredByReedForcing = 0x04,
		GsmTriggeredByTransmissionClock = 0x05,
		GsmTriggeredByCommand = 0x06
	}
}
