/*
 * Event codes, one per bit of a 16-bit word, using all sixteen bits from 0x0001 to 0x8000. A raw
 * event word therefore decodes bit by bit with no gaps.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	internal enum EventCodes : ushort
	{
		MagneticField = 0x0001,
		StrongLighting = 0x0002,
		DeviceRemoved = 0x0004,
		NoFlow = 0x0008,
		MinFlow = 0x0010,
		MaxFlow = 0x0020,
		ReverseFlow = 0x0040,
		WaterLeakage = 0x0080, 
		ProcessorReset = 0x0100,
		TipError = 0x0200,
		LowBatteryVoltage = 0x0400,
		WorkingTimeExceedBatteryLife = 0x0800,
		BatteryPowerOverflow = 0x1000,
		InvalidProcesorRegisterValue = 0x2000,
		AccessError = 0x4000,
		InstructionExecuted = 0x8000
	}
}
