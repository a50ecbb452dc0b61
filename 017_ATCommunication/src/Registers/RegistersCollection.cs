using AT.Communication.Exceptions;
using AT.Communication.Registers.Coders;
using AT.Events;
using AT.Models.Parameters;
using Apt.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DateTime = System.DateTime;

namespace AT.Communication.Registers
{
    /// <summary>
    /// Implements container for AT registers.
    /// </summary>
    public abstract class RegistersCollection : DisposableBase, IRegisterInstanceProvider
    {
        /// <summary>
        /// Filled lazily from GetRegisters by the Registers getter and released in OnDisposing; it
        /// stays null while GetRegisters returns null, so each access calls GetRegisters again.
        /// </summary>
        private IList<IRegister> _registers;
        /// <summary>
        /// Computed once on first read and never recomputed, so registers added to the list later
        /// are not reflected here.
        /// </summary>
        private byte[] _availableRegistersNumbers;

        private byte[] _alarmsRegistersNumbers;

        /// <summary>
        /// Gets exception which is thrown during data exchange with device.
        ///
        /// Schedule should controle exception throw after each collecting operation.
        /// </summary>
        public Exception Error
        {
            get;
            protected set;
        }

        /// <summary>
        /// Determines whether collection has error.
        /// </summary>
        public bool HasError
        {
            get
            {
                return Error != null;
            }
        }

        /// <summary>
        /// Device at unsupported register.
        /// </summary>
        public abstract UnsupportedRegisters UnsupportedRegisters
        {
            get;
        }

        /// <summary>
        /// Disposes every register once and then drops the list; a later read of Registers calls
        /// GetRegisters again.
        /// </summary>
        protected override void OnDisposing()
        {
            if (_registers != null)
            {
                foreach (var register in _registers)
                { register.Dispose(); }
                _registers = null;
            }
        }

        /// <summary>
        /// Gets collection of instances of registers.
        /// </summary>
        /// <returns></returns>
        protected abstract IList<IRegister> GetRegisters();

        /// <summary>
        /// Gets collection of instances of registers.
        /// </summary>
        public IList<IRegister> Registers
        {
            get
            {
                // GetRegisters runs on first access; a null result is not cached, so a subclass
                // that returns null is asked again on every access.
                return _registers ?? (_registers = GetRegisters());
            }
        }

        /// <summary>
        /// Gets registers all read registers without errors.
        /// </summary>
        /// <returns></returns>
        public List<IRegister> GetReadRegisters()
        {
            return GetReadRegisters(false);
        }

        /// <summary>
        /// Gets registers all read registers.
        /// </summary>
        /// <param name="withErrors">
        /// Determines whether returning registers have to contanes registers with errors.
        /// </param>
        /// <returns></returns>
        public virtual List<IRegister> GetReadRegisters(bool withErrors)
        {
            var registers = Registers;

            // Null when the subclass supplies no list, as the dictionary-backed collection does.
            if (registers == null)
            { return null; }

            if (withErrors)
            {
                // Registers never read are always excluded; withErrors only decides whether read
                // registers with errors are kept.
                return registers.Where(e => e.IsRead).ToList();
            }
            else
            {
                return registers.Where(e => e.IsRead && !e.HasError).ToList();
            }
        }

        internal List<IRegister> GetReadRegisters(Func<IRegister, bool> predicate)
        {
            var registers = Registers;

            if (registers == null)
            { return null; }

            // The predicate only sees registers that are read and error-free.
            return registers.Where(e => e.IsRead && !e.HasError && predicate(e)).ToList();
        }

        /// <summary>
        /// Gets registers with errors.
        /// </summary>
        /// <returns></returns>
        public List<IRegister> GetRegistersWithError()
        {
            var registers = Registers;

            if (registers == null)
            { return null; }

            // Only read registers are considered, so an error on a register that was never read is
            // not returned.
            return registers.Where(e => e.IsRead && e.HasError).ToList();
        }

        /// <summary>
        /// Gets instance of register with specified number.
        /// </summary>
        /// <param name="number">The register number.</param>
        /// <returns></returns>
        public virtual IRegister GetOrCreateRegister(byte number)
        {
            // Returns the first register with this number, or null; this base implementation
            // creates nothing.
            return RegistersExtension.BinarySearch(Registers, number);
        }

        /// <summary>
        /// Gets instance of register with specified number.
        /// </summary>
        /// <param name="number">The register number.</param>
        /// <param name="withErrors">
        /// Determines whether returning register have to contanes errors.
        /// </param>
        /// <returns></returns>
        public virtual IRegister GetReadRegister(byte number, bool withErrors)
        {
            var reg = RegistersExtension.BinarySearch(Registers, number);
            // Null for an absent or unread register; a register with an error is returned only
            // when withErrors is true.
            if (reg == null || !reg.IsRead)
            { return null; }

            if (!withErrors)
            {
                if (reg.HasError)
                { return null; }
            }

            return reg;
        }

        /// <summary>
        /// Gets instance of register with specified number.
        /// </summary>
        /// <param name="number">The register number.</param>
        /// <returns></returns>
        public virtual IRegister GetReadRegister(byte number)
        {
            return GetReadRegister(number, false);
        }

        internal ICollection<IRegister> AvailableRegisters
        {
            get
            {
                return Registers;
            }
        }

        internal byte[] AvailableRegistersNumbers
        {
            get
            {
                if (_availableRegistersNumbers != null)
                { return _availableRegistersNumbers; }

                return _availableRegistersNumbers = AvailableRegisters.Select(r => r.Number).ToArray();
            }
        }

        internal byte[] AlarmsRegistersNumbers
        {
            get
            {
                if (_alarmsRegistersNumbers != null)
                { return _alarmsRegistersNumbers; }

                // Every register must be a RegisterBase, or Cast throws InvalidCastException.
                return _alarmsRegistersNumbers = AvailableRegisters.Cast<RegisterBase>().Where(r => r.IsEvent).Select(r => r.Number).ToArray();
            }
        }

        internal List<ParameterBase> OnGetInstantReadParameters()
        {
            var readRegister = GetReadRegisters();
            var parameters = new List<ParameterBase>();

            // Expects a non-null register list whose read registers are all RegisterBase;
            // otherwise the loop throws.
            foreach (RegisterBase reg in readRegister)
            {
                if (reg.HasInstantReadParameters)
                {
                    var pars = reg.GetParameters();
                    parameters.AddRange(pars);
                }
            }

            return parameters;
        }

        internal void GetEventsDetails(DateTime readDate, EventsCollection destination)
        {
            // Only read, error-free registers write their alarm details into destination.
            var readRegister = GetReadRegisters();
            
            foreach (RegisterBase reg in readRegister)
            {
                if (reg.HasAlarmDetails)
                { reg.SetAlarmDetails(destination); }
            }
        }

        internal void Clear()
        {
            // Count is taken once, so the list must not change size while the registers are
            // cleared.
            for (int j = Registers.Count, i = 0; i < j; i++)
            {
                ((RegisterBase)Registers[i]).Clear();                
            }
        }
    }
}
