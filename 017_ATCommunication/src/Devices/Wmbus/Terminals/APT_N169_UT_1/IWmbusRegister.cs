/*
 * Register contract. Decode takes a Parameter and returns a success flag, and boolean flags say
 * which operations and modes apply. Two arrays list the registers this one depends on.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1
{
	public interface IWmbusRegister : IRegister
	{
		bool IsInvalid { get; }
		Parameter Parameter { get; }

		bool CanBeSaved { get; }
		bool CanBeRead { get; }
		bool CanBeReset { get; }

		bool Decode(Parameter parameter);

		bool IsAvailableInT1Mode { get; }
		bool IsEnergyProfile { get; }
		bool IsLoggedReadRegister { get; }

		IRegister[] ReadKeyIsDependentOn { get; }
		IRegister[] IsDependentOnAny { get; }

		int GetMbusParameterLength();
	}
}
