/*
 * Collects registers into a number-keyed dictionary along with their dependencies, and a
 * caller-supplied predicate decides which registers may be added. When a register depends on
 * several others, only the first of them is pulled in, and only when none of them is already
 * present.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Helpers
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

        protected override void OnAdded(IRegister register, Dictionary<byte, IRegister> destination)
        {
            base.OnAdded(register, destination);

            var registers = ((IWmbusRegister)register).IsDependentOnAny;

            if (registers != null && registers.Length > 0)
            {
                foreach (var r in registers)
                {
                    if (destination.ContainsKey(r.Number))
                    {
                        // One dependency already in the destination satisfies the requirement, so
                        // nothing more is added for this register.
                        return;
                    }
                }

                Add(registers[0], destination);
            }
        }

        protected override bool CanAddRegister(IRegister register)
        {
            return _canAddRegister(register);
        }
    }
}
