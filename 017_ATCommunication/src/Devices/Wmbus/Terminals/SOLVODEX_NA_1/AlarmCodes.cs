/*
 * Byte alarm flags that use all eight bits, one per alarm, so combined alarms are ORed together.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
	public enum AlarmCodes : byte
	{
		MagneticField = 0X01,
		MinFlow = 0x02,
		MaxFlow = 0x04,
		ReverseFlow = 0x08,
		WaterLeakage = 0x10,
		ProcessorReset = 0x20,
		Autotest = 0x40,
		InstructionExecuted = 0x80
	}
}
