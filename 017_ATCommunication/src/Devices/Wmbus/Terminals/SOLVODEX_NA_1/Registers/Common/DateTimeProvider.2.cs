/*
 * Merges several date-and-time registers into one provider: reading returns the first non-null
 * register value in array order, else the local clock, and each register's change events are
 * re-raised with this object as sender.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    internal sealed class DateTimeProvider : IDateTimeProvider, INotifyPropertyChanged
    {
        public readonly IRegister[] Registers;
        public DateTimeProvider(params IRegister[] registers)
        {
            if (registers == null) { throw new ArgumentNullException(nameof(registers)); }
            Registers = registers;
            // Each register must implement IDateTimeProvider, or this cast throws; an empty array
            // is accepted.
            for (var n = 0; n < Registers.Length; ++n) { ((IDateTimeProvider)Registers[n]).PropertyChanged += OnPropertyChanged; }
        }
        public DateTime? DateAndTime
        {
            get
            {
                for (var n = 0; n < Registers.Length; ++n)
                {
                    var register = (IDateTimeProvider)Registers[n];
                    if (register.DateAndTime != null) { return register.DateAndTime; }
                }
                // Reached when every register is null or none exist, so the getter never returns
                // null.
                return DateTime.Now;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The local copy keeps a concurrent unsubscribe from nulling the handler between check
            // and call.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null) { propertyChanged(this, e); }
        }
    }
}
