/*
 * Builds a set of registers keyed by number that also holds every register they depend on,
 * following IsDependentOn transitively. The entry points take registers or numbers; numbers are
 * resolved through GetOrCreateRegister. All of them end in Add(IRegister, destination), which
 * inserts the register and then calls OnAdded to walk its dependencies. Subclasses can filter with
 * CanAddRegister or change the walk by overriding OnAdded.
 */
using AT.Communication.Exceptions;
using System;
using System.Collections.Generic;

namespace AT.Communication.Registers.Helpers
{
    internal class RegistersWithDependencies
    {
        public void Add(IEnumerable<IRegister> registers, Dictionary<byte, IRegister> destination)
        {
            if (destination == null)
            { throw new ArgumentNullException(nameof(destination)); }

            if (registers == null)
            { throw new ArgumentNullException(nameof(registers)); }

            foreach (var reg in registers)
            {
                Add(reg, destination);
            }
        }

        public Dictionary<byte, IRegister> GetRegisterWithDependencies(IRegisterInstanceProvider registerInstanceProvider, IEnumerable<byte> registersNumbers)
        {
            var destination = new Dictionary<byte, IRegister>();
            Add(registerInstanceProvider, registersNumbers, destination);

            return destination;
        }

        public Dictionary<byte, IRegister> GetRegisterWithDependencies(IEnumerable<IRegister> registers)
        {
            var destination = new Dictionary<byte, IRegister>();
            Add(registers, destination);

            return destination;
        }

        public void Add(IRegisterInstanceProvider registerInstanceProvider, IEnumerable<byte> registersNumbers, Dictionary<byte, IRegister> destination)
        {
            if (registerInstanceProvider == null)
            { throw new ArgumentNullException(nameof(registerInstanceProvider)); }

            if (registersNumbers == null)
            { throw new ArgumentNullException(nameof(registersNumbers)); }

            foreach (var regNum in registersNumbers)
            {
                Add(registerInstanceProvider, regNum, destination);
            }
        }

        public bool Add(IRegisterInstanceProvider registerInstanceProvider, byte registerNumber, Dictionary<byte, IRegister> destination)
        {
            IRegister register = registerInstanceProvider.GetOrCreateRegister(registerNumber);
            if (register == null)
            {
                // An unresolvable number throws without the number in the exception; registers
                // added earlier in the same call stay in destination.
                throw new AtException(AtErrorCodes.RegisterNotFound);
            }

            return Add(register, destination);
        }

        public bool Add(IRegister register, Dictionary<byte, IRegister> destination)
        {
            // Checked before recursing, and the register is inserted before OnAdded, so cycles
            // end: if A depends on B and B on A, adding A inserts A, then B, then the call for A
            // returns false.
            if (destination.ContainsKey(register.Number))
            { return false; }

            // A rejected register is skipped and its dependencies are not walked from it, though
            // they can still enter through another register.
            if (CanAddRegister(register) == false)
            { return false; }
            
            destination.Add(register.Number, register);
            OnAdded(register, destination);
            return true;
        }

        protected virtual void OnAdded(IRegister register, Dictionary<byte, IRegister> destination)
        {
            var dependencies = register.IsDependentOn;
            if (dependencies != null)
            {
                foreach (var reg in dependencies)
                {
                    Add(reg, destination);
                }
            }
        }

        protected virtual bool CanAddRegister(IRegister register)
        {
            return true;
        }
    }
}
