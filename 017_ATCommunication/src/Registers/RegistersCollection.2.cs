/*
 * Holds a device's registers and acts as the IRegisterInstanceProvider that the coders use to turn
 * register numbers into register objects. The register list comes from the subclass's GetRegisters
 * on first access and is cached. The arrays of all register numbers and of event register numbers
 * are cached the same way. Query methods pick registers marked as read, with or without errors,
 * and pass their instant-read parameters and alarm details to callers. Disposing disposes every
 * register in the cached list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals;
using AT.Communication.Registers.Coders;
using AT.Communication.Registers.Helpers;
using AT.Events;
using AT.Models.Parameters;
using Apt.Utils;

namespace AT.Communication.Registers
{
    public abstract class RegistersCollection : DisposableBase, IRegisterInstanceProvider
    {
        /// <summary>
        /// Loaded lazily through Registers; it is null until first access and again after disposal.
        /// </summary>
        private IList<IRegister> _registers;

        private byte[] _availableRegistersNumbers;
        private byte[] _alarmsRegistersNumbers;

        public abstract UnsupportedRegisters UnsupportedRegisters { get; }

        protected abstract IList<IRegister> GetRegisters();

        /// <summary>
        /// Every register must be a RegisterBase, otherwise the cast throws.
        /// </summary>
        internal void Clear()
        {
            for (int i = Registers.Count, j = 0; j < i; j++)
                ((RegisterBase)Registers[j]).Clear();
        }

        public IList<IRegister> Registers
        {
            get { return _registers ?? (_registers = GetRegisters()); }
        }

        public Exception Error { get; protected set; }

        public bool HasError { get { return Error != null; } }

        protected RegistersCollection()
        {
        }

        protected override void OnDisposing()
        {
            if (_registers != null)
            {
                foreach (var r in _registers)
                    r.Dispose();

                _registers = null;
            }
        }

        public List<IRegister> GetReadRegisters()
        {
            return GetReadRegisters(false);
        }

        /// <summary>
        /// Returns a new list of registers marked as read, leaving out erroneous ones unless
        /// withErrors is true. It returns null when the subclass provides no list.
        /// </summary>
        public virtual List<IRegister> GetReadRegisters(bool withErrors)
        {
            var registers = Registers;

            if (registers == null)
                return null;

            if (withErrors)
                return registers.Where(e => e.IsRead).ToList();

            return registers.Where(e => e.IsRead && !e.HasError).ToList();
        }

        /// <summary>
        /// Works like the error-free read list with one extra filter. The &amp;&amp; evaluates
        /// predicate only for read registers without errors.
        /// </summary>
        internal List<IRegister> GetReadRegisters(Func<IRegister, bool> predicate)
        {
            var registers = Registers;

            if (registers == null)
                return null;

            return registers.Where(e => e.IsRead && !e.HasError && predicate(e)).ToList();
        }

        public List<IRegister> GetRegistersWithError()
        {
            var registers = Registers;

            if (registers == null)
                return null;

            return registers.Where(e => e.IsRead && e.HasError).ToList();
        }

        /// <summary>
        /// Looks the number up and returns null when it is absent; RegisterCoder then checks for a
        /// filler or an unsupported register, or throws. This base never creates a register.
        /// </summary>
        public virtual IRegister GetOrCreateRegister(byte number)
        {
            return Registers.BinarySearch(number);
        }

        /// <summary>
        /// Returns null for unknown or unread registers, and for erroneous ones unless withErrors
        /// is true.
        /// </summary>
        public virtual IRegister GetReadRegister(byte number, bool withErrors)
        {
            var register = Registers.BinarySearch(number);

            if (register == null || !register.IsRead)
                return null;

            if (withErrors || !register.HasError)
                return register;

            return null;
        }

        public virtual IRegister GetReadRegister(byte number)
        {
            return GetReadRegister(number, false);
        }

        internal ICollection<IRegister> AvailableRegisters
        {
            get { return Registers; }
        }

        /// <summary>
        /// Built once from AvailableRegisters and cached, so later changes to the list are not
        /// reflected.
        /// </summary>
        internal byte[] AvailableRegistersNumbers
        {
            get
            {
                if (_availableRegistersNumbers != null)
                    return _availableRegistersNumbers;

                return _availableRegistersNumbers =
                    AvailableRegisters.Select(r => r.Number).ToArray();
            }
        }

        /// <summary>
        /// Numbers of registers flagged IsEvent, cached after the first call; every register must
        /// be a RegisterBase for the Cast to succeed.
        /// </summary>
        internal byte[] AlarmsRegistersNumbers
        {
            get
            {
                if (_alarmsRegistersNumbers != null)
                    return _alarmsRegistersNumbers;

                return _alarmsRegistersNumbers =
                    AvailableRegisters.Cast<RegisterBase>().Where(r => r.IsEvent)
                        .Select(r => r.Number).ToArray();
            }
        }

        #region Handling data related with parameters of register collection (getting instant readout, events, etc.)

        /// <summary>
        /// Collects parameters only from read, error-free registers that report instant-read
        /// parameters, in register order.
        /// </summary>
        internal List<ParameterBase> OnGetInstantReadParameters()
        {
            var registers = GetReadRegisters();
            var parameters = new List<ParameterBase>();

            foreach (RegisterBase r in registers)
            {
                if (r.HasInstantReadParameters)
                {
                    var registerParameters = r.GetParameters();
                    parameters.AddRange(registerParameters);
                }
            }

            return parameters;
        }

        /// <summary>
        /// Each read, error-free register that has alarm details writes them into destination.
        /// </summary>
        internal void GetEventsDetails(DateTime readDate, EventsCollection destination)
        {
            foreach (RegisterBase r in GetReadRegisters())
                if (r.HasAlarmDetails)
                    r.SetAlarmDetails(destination);
        }

        #endregion
    }
}
