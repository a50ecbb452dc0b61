/*
 * Factory for APT_ELF2_1 registers. It maps each known register code to a Register of the right
 * value type, and the enum overload of GetOrCreateRegister converts the code to its byte number
 * first. There is no list of unsupported registers: that property returns null.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1.Registers.Enums;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1.Registers
{
	/// <summary>
	/// Kolekcja rejestrów urządzenia
	/// </summary>
	public class RegistersCollection : RegistersCollectionDictionary
	{
		#region Properties

		/// <summary>
		/// Rejestry nieobsługiwane
		/// </summary>
		public override UnsupportedRegisters UnsupportedRegisters
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Casts the code to byte and defers to the base lookup, which calls CreateRegister when
		/// the number is new.
		/// </summary>
		internal IRegister GetOrCreateRegister(RegisterCodes registerCode)
		{
			return GetOrCreateRegister((byte)registerCode);
		}

		protected override IRegister CreateRegister(byte number)
		{
			var register = (RegisterCodes)number;

			switch (register)
			{
				// Error flags are a UInt16 bitmask, which SetAlarmDetails needs in order to raise
				// alarms.
				case RegisterCodes.DeviceErrorFlags:
					return new Register<UInt16>(register);
				case RegisterCodes.Energy:
				case RegisterCodes.Volume:
				case RegisterCodes.EnergyStorage1:
				case RegisterCodes.Flow:
				case RegisterCodes.Power:
				case RegisterCodes.SupplyTemperature:
				case RegisterCodes.ReturnTemperature:
				case RegisterCodes.PulseInput1Value:
				case RegisterCodes.PulseInput2Value:
					// The measured quantities use decimal, so Multiplier scaling applies to them.
					return new Register<Decimal>(register);
				case RegisterCodes.DateStorage1:
				case RegisterCodes.DeviceDate:
					return new Register<DateTime>(register);
				case RegisterCodes.EnergyUnit:
				case RegisterCodes.EnergyUnitStorage1:
					return new Register<PulseOutputUnits>(register);
				case RegisterCodes.PulseInput1Unit:
				case RegisterCodes.PulseInput2Unit:
					return new Register<PulseInputUnits>(register);
				// Codes not listed give null instead of a register.
				default:
					return null;
			}
		}
		#endregion
	}
}
