/*
 * Plugs a caller-supplied test into the shared dependency collector's CanAddRegister hook, so each
 * use decides which registers may be added. SaveRegisters passes a test that excludes read-only
 * registers. A null test is rejected at construction.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class RegistersWithDependencies : AT.Communication.Registers.Helpers.RegistersWithDependencies
    {
        private readonly Func<IRegister, bool> _canAddRegister;

        public RegistersWithDependencies(Func<IRegister, bool> canAddRegister)
        {
            if (canAddRegister == null)
            {
                throw new ArgumentNullException("canAddRegister");
            }

            _canAddRegister = canAddRegister;
        }

        protected override bool CanAddRegister(IRegister register)
        {
            return _canAddRegister(register);
        }
    }
}
