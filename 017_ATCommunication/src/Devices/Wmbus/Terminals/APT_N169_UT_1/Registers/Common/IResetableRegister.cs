/*
 * Register that can encode its value; Encode is its only addition.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
	internal interface IResetableRegister : IRegister
	{
		void Encode();
	}
}
