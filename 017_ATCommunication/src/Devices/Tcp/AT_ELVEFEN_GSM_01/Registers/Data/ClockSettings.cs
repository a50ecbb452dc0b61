using System;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data
{
    /// <summary>
    /// Описывает данные для работы с таймерами.
    /// </summary>
    /// <typeparam name="T">Тип для таймера.</typeparam>
    public class ClockSettings<T> where T : struct
    {
        public T Period;

        public Boolean Enabled;

        #region Equals
        /// <summary>
        /// Определяет равенство двух объектов
        /// </summary>
        /// <returns>
        /// Результат сравнения.
        /// </returns>
        protected bool Equals(ClockSettings<T> other)
        {
            // The period and the enable flag together decide equality, so one stored byte maps to
            // one value.
            return  Period.Equals(other.Period) &&
                    Enabled.Equals(other.Enabled);
        }
        #endregion

        public override string ToString()
        {
 	         return string.Format("Period: {0}; IsOn: {1}", Period, Enabled);
        }
    }
}
