/*
 * Collects registers into a number-keyed map together with every register they depend on,
 * following IsDependentOn through all levels. Registers come either as objects or as numbers
 * resolved through an IRegisterInstanceProvider. Every path ends in Add(IRegister, destination),
 * which skips numbers already in the map and registers that CanAddRegister rejects. Subclasses can
 * override CanAddRegister to filter and OnAdded to change how dependencies are followed.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Exceptions;

namespace AT.Communication.Registers.Helpers
{
    internal class RegistersWithDependencies
    {
        public void Add(IEnumerable<IRegister> registers, Dictionary<byte, IRegister> destination)
        {
            if (destination == null)
                throw new ArgumentNullException("destination");

            if (registers == null)
                throw new ArgumentNullException("registers");

            foreach (IRegister register in registers)
                Add(register, destination);
        }

        public Dictionary<byte, IRegister> GetRegisterWithDependencies(IRegisterInstanceProvider registerInstanceProvider,
            IEnumerable<byte> registersNumbers)
        {
            var map = new Dictionary<byte, IRegister>();
            Add(registerInstanceProvider, registersNumbers, map);

            return map;
        }

        public Dictionary<byte, IRegister> GetRegisterWithDependencies(IEnumerable<IRegister> registers)
        {
            var map = new Dictionary<byte, IRegister>();
            Add(registers, map);

            return map;
        }

        public void Add(IRegisterInstanceProvider registerInstanceProvider,
            IEnumerable<byte> registersNumbers,
            Dictionary<byte, IRegister> destination)
        {
            if (registerInstanceProvider == null)
                throw new ArgumentNullException("registerInstanceProvider");

            if (registersNumbers == null)
                throw new ArgumentNullException("registersNumbers");

            foreach (byte regNumber in registersNumbers)
                Add(registerInstanceProvider, regNumber, destination);
        }

        /// <summary>
        /// A number the provider cannot resolve throws RegisterNotFound rather than being skipped.
        /// </summary>
        public bool Add(IRegisterInstanceProvider registerInstanceProvider, byte registerNumber,
            Dictionary<byte, IRegister> destination)
        {
            IRegister register = registerInstanceProvider.GetOrCreateRegister(registerNumber);
            if (register == null)
                throw new AtException(AtErrorCodes.RegisterNotFound);

            return Add(register, destination);
        }

        /// <summary>
        /// Returns true only when the register was newly put in the map. It is stored before its
        /// dependencies are followed, so a dependency cycle ends at the ContainsKey check. Callers
        /// must pass a non-null destination, because this overload does not check it.
        /// </summary>
        public bool Add(IRegister register, Dictionary<byte, IRegister> destination)
        {
            if(destination.ContainsKey(register.Number))
                return false;

            if(!CanAddRegister(register))
                return false;

            destination.Add(register.Number, register);
            OnAdded(register, destination);

            return true;
        }

        /// <summary>
        /// Recurses through Add for each dependency, so dependencies of dependencies are collected
        /// too; a null list means there are none.
        /// </summary>
        protected virtual void OnAdded(IRegister register, Dictionary<byte, IRegister> destination)
        {
            var dependencies = register.IsDependentOn;
            if (dependencies == null)
                return;

            foreach (IRegister dependency in dependencies)
                Add(dependency, destination);
        }

        /// <summary>
        /// The default accepts every register.
        /// </summary>
        protected virtual bool CanAddRegister(IRegister register)
        {
            return true;
        }
    }
}
