/*
 * Adds Encode to IRegister, for registers that can be reset.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
	internal interface IResetableRegister : IRegister
	{
		void Encode();
	}
}
