/*
 * Combines several registers into one date and time source. The getter returns the first non-null
 * DateAndTime, in array order, and falls back to the local clock. Any PropertyChanged raised by a
 * register is raised again with the same arguments and this object as sender.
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
            if (registers == null)
            {
                throw new ArgumentNullException("registers");
            }

            Registers = registers;
            // Every register must also implement IDateTimeProvider, otherwise the cast throws
            // InvalidCastException while the constructor runs.
            for (int i = 0; i < Registers.Length; i++)
            {
                ((IDateTimeProvider) Registers[i]).PropertyChanged += OnPropertyChanged;
            }
        }

        public DateTime? DateAndTime
        {
            get
            {
                for (int i = 0; i < Registers.Length; i++)
                {
                    IDateTimeProvider currentRegister = ((IDateTimeProvider) Registers[i]);
                    if (currentRegister.DateAndTime.HasValue)
                    {
                        return currentRegister.DateAndTime;
                    }
                }
                // Reached when the array is empty or when no register has a value yet.
                return DateTime.Now;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
