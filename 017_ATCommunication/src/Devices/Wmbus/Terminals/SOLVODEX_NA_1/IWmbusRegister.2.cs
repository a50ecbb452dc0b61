/*
 * Register contract for this terminal. Decode reports success as a bool, flags control saving,
 * reading, resetting and T1 mode, and GetMbusParameterLength gives the parameter length.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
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
