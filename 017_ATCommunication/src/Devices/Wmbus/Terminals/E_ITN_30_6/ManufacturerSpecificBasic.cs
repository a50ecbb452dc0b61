/*
 * Splits a manufacturer-specific payload into consecutive register slices and decodes each slice
 * in a fixed order. The clock is taken from the register fetched with id 4. Registers come from
 * the provider by id, and each slice is as long as that register's Length. Reordering any two
 * decode calls shifts the start of every later field.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6
{
	public class ManufacturerSpecificBasic
	{
		public DateTime Clock { get; set; }

		public ManufacturerSpecificBasic(byte[] data, IRegisterInstanceProvider regProvider)
		{
			// index marks where the next slice starts and grows by each register's Length.
			// Example: if register 0 has a Length of 2, register 4 starts at byte 2.
			int index = 0;
			var satelliteVoltage = regProvider.GetOrCreateRegister(0);
			var readDate = regProvider.GetOrCreateRegister(4);
			var batteryVoltage = regProvider.GetOrCreateRegister(2);
			var temperature = regProvider.GetOrCreateRegister(3);
			var maxWorkingPeriod = regProvider.GetOrCreateRegister(0x01);
			var powerLevel = regProvider.GetOrCreateRegister(0x07);
			var avgMaxPowerLevel = regProvider.GetOrCreateRegister(0x08);
			var noise = regProvider.GetOrCreateRegister(0x09);

			satelliteVoltage.Decode(data.GetSubArray(index, satelliteVoltage.Length));
			index += satelliteVoltage.Length;
			readDate.Decode(data.GetSubArray(index, readDate.Length));
			// Register 4 must be an E_ITN_30_51.Registers.ReadDate for this cast. Any other type
			// throws InvalidCastException.
			Clock = ((E_ITN_30_51.Registers.ReadDate)readDate).Value;
			index += readDate.Length;
			batteryVoltage.Decode(data.GetSubArray(index, batteryVoltage.Length));
			index += batteryVoltage.Length;
			temperature.Decode(data.GetSubArray(index, temperature.Length));
			index += temperature.Length;
			maxWorkingPeriod.Decode(data.GetSubArray(index, maxWorkingPeriod.Length));
			index += maxWorkingPeriod.Length;
			powerLevel.Decode(data.GetSubArray(index, powerLevel.Length));
			index += powerLevel.Length;
			avgMaxPowerLevel.Decode(data.GetSubArray(index, avgMaxPowerLevel.Length));
			index += avgMaxPowerLevel.Length;
			noise.Decode(data.GetSubArray(index, noise.Length));
			index += noise.Length;
		}
	}
}
