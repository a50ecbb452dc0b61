/*
 * Enums for APT_ELF2_1 registers: implicitly numbered register codes, pulse unit choices and a
 * 16-bit set of event flags.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1.Registers.Enums
{
	/// <summary>
	/// Values follow declaration order, so DeviceErrorFlags is 0 and Energy is 1. Inserting or
	/// reordering members shifts every later code.
	/// </summary>
	public enum RegisterCodes : byte
	{
		DeviceErrorFlags, Energy, Volume, EnergyStorage1, Flow, Power, SupplyTemperature, ReturnTemperature,
		PulseInput1Value, PulseInput2Value, DateStorage1, DeviceDate, EnergyUnit, EnergyUnitStorage1,
		PulseInput1Unit, PulseInput2Unit, PulseOutputRdgUnit, PulseOutputUnitStorage1
	}

	public enum PulseInputUnits { L, Wh }

	public enum PulseOutputUnits { Wh, Gj, Kcal }

	[Flags]
	public enum EventFlagsInParameter : ushort
	{
		/// <summary>
		/// Each member is one bit, so flags combine; for example, MinFlow together with MaxFlow is
		/// 0x21.
		/// </summary>
		MinFlow = 0x1, FlowMeterDamaged = 0x2, ReturnTemperatureError = 0x4, SupplyTemperatureError = 0x8,
		TemperatureDifferenceError = 0x10, MaxFlow = 0x20, MemoryDamaged = 0x40, DayQpOverflow = 0x80,
		YearQpOverflow = 0x100, TooLowTemperatureDifference = 0x200, CrcError = 0x400, CrcFlashError = 0x800,
		CriticalBatteryVoltage = 0x1000, ProcessorTemperatureExceeded = 0x2000, UartLimitExceeded = 0x4000
	}
}
