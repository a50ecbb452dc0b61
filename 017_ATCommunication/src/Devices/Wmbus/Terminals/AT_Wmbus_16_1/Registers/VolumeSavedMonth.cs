/*
 * Monthly saved-volume register for one of a range of register codes, where the code sets how many
 * months back VolumeSavedMonthBase looks. The device date provider is passed to the base
 * constructor.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
	/// <summary>
	/// Volume logged n months back: codes 0x70 (one month) to 0x7F (sixteen months).
	/// </summary>
	public class VolumeSavedMonth : VolumeSavedMonthBase
	{
		private readonly byte _registerCode;
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly Units _unit;

		protected override WaterMeterPulseTypes PulseType => _pulseType;
		public override Units Unit => _unit;
		/// <summary>
		/// The lowest allowed code gives 1 month. For example, if VolumeSaved1Month is 0x70, then
		/// code 0x73 gives 4.
		/// </summary>
		protected override int NumberOfMonths => _registerCode - RegisterCodes.VolumeSaved1Month + 1;
		public override byte Number => _registerCode;

		internal VolumeSavedMonth(byte registerCode, IDateTimeProvider deviceDateTimeProvider, WaterMeterPulseTypes pulseType, Units unit)
			: base(deviceDateTimeProvider)
		{
			// Codes outside VolumeSaved1Month to VolumeSaved16Months inclusive throw a plain
			// Exception, so NumberOfMonths is always 1 or more.
			if (registerCode < RegisterCodes.VolumeSaved1Month || registerCode > RegisterCodes.VolumeSaved16Months)
				throw new Exception("Invalid register");
			_registerCode = registerCode;
			_pulseType = pulseType;
			_unit = unit;
		}
	}
}
