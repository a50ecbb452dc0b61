/*
 * Decodes a manufacturer-specific payload as consecutive slices for the registers with ids 0, 4,
 * 2, 3, 1, 7, 0x10 and 0x11, in that order. Each slice is as long as its register's Length, so
 * moving a decode call moves every later field. The clock comes from the second slice, register 4,
 * read as an E_ITN_30_51 ReadDate.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6
{
	public class ManufacturerSpecificExtended
	{
		public DateTime Clock { get; set; }

		public ManufacturerSpecificExtended(byte[] data, IRegisterInstanceProvider regProvider)
		{
			int index = 0;
			var satelliteVoltage = regProvider.GetOrCreateRegister(0);
			var readDate = regProvider.GetOrCreateRegister(1);
			var batteryVoltage = regProvider.GetOrCreateRegister(2);
			var temperature = regProvider.GetOrCreateRegister(3);
			var maxWorkingPeriod = regProvider.GetOrCreateRegister(0x04);
			var powerLevel = regProvider.GetOrCreateRegister(0x07);
			var avgMaxPowerLevel = regProvider.GetOrCreateRegister(0x10);
			var noise = regProvider.GetOrCreateRegister(0x11);

			satelliteVoltage.Decode(data.GetSubArray(index, satelliteVoltage.Length));
			index += satelliteVoltage.Length;
			maxWorkingPeriod.Decode(data.GetSubArray(index, maxWorkingPeriod.Length));
			// Although it is held in maxWorkingPeriod, register 4 is cast to ReadDate here. It
			// must be that type, or the cast throws InvalidCastException.
			Clock = ((E_ITN_30_51.Registers.ReadDate) maxWorkingPeriod).Value;
			index += maxWorkingPeriod.Length;
			batteryVoltage.Decode(data.GetSubArray(index, batteryVoltage.Length));
			index += batteryVoltage.Length;
			temperature.Decode(data.GetSubArray(index, temperature.Length));
			index += temperature.Length;
			// Register 1 is decoded fifth, after temperature, so its slice starts after the
			// lengths of registers 0, 4, 2 and 3 combined.
			readDate.Decode(data.GetSubArray(index, readDate.Length));
			index += readDate.Length;
			powerLevel.Decode(data.GetSubArray(index, powerLevel.Length));
			index += powerLevel.Length;
			avgMaxPowerLevel.Decode(data.GetSubArray(index, avgMaxPowerLevel.Length));
			index += avgMaxPowerLevel.Length;
			noise.Decode(data.GetSubArray(index, noise.Length));
			index += noise.Length;
		}
	}
}
