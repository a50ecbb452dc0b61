/*
 * Internal IRegister extension that adds a parameterless Encode step.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    interface IResetableRegister : IRegister
    {
        void Encode();
    }
}
