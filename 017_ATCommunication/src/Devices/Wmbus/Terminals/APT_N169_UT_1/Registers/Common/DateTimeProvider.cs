using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    /// <summary>Поставщик даты и времени на основе нескольких регистров.</summary>
    internal sealed class DateTimeProvider : IDateTimeProvider, INotifyPropertyChanged
    {
        /// <summary>Регистры даты и времени.</summary>
        public readonly IRegister[] Registers;

        /// <summary>Конструктор.</summary>
        /// <param name="registers">Регистры даты и времени.</param>
        public DateTimeProvider(params IRegister[] registers)
        {
            if (registers == null) { throw new ArgumentNullException("registers"); }

            // The array is kept, not copied, so replacing its elements later changes what is read
            // but not which registers are subscribed.
            this.Registers = registers;

            // Every element must be non-null and implement IDateTimeProvider, or the cast or
            // subscription throws here.
            for (int i = 0; i < this.Registers.Length; i++)
                ((IDateTimeProvider)this.Registers[i]).PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
        }

        /// <summary>Дата и время первого регистра, у которого они заданы.</summary>
        public DateTime? DateAndTime
        {
            get
            {
                // Array order sets priority: the earliest register with a value wins, even if
                // later ones hold a different value.
                for (int i = 0; i < this.Registers.Length; i++)
                {
                    var register = ((IDateTimeProvider)this.Registers[i]);

                    if (register.DateAndTime.HasValue) { return register.DateAndTime; }
                }

                // Reached when the array is empty or no register has a value.
                return null;
            }
        }

        /// <summary>Событие: Свойство изменилось.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>Обработчик события: Свойство изменилось.</summary>
        /// <param name="sender">Источник вызова события.</param>
        /// <param name="e">Аргументы события: Свойство изменилось.</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e) { var handler = PropertyChanged; if (handler != null) { handler(this, e); } }
    }
}
