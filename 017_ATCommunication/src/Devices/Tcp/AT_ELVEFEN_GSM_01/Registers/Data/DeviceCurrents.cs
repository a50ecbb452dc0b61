using System;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data
{
    /// <summary>
    /// Описывает потребление тока устройства AT_ELVEFEN_GSM_01.
    /// </summary>
    public class DeviceCurrents
    {
        /// <summary>
        /// Текущее потребления тока устройства.
        /// </summary>
        public Int16 Current;

        /// <summary>
        /// Среднее потребление тока устройства.
        /// </summary>
        public Int16 Average;

        /// <summary>
        /// Максимальное потребление тока устройства.
        /// </summary>
        public Int16 Max;

        #region Public and private members

        #region Equals
        /// <summary>
        /// Определяет равенство двух объектов
        /// </summary>
        /// <returns>
        /// Результат сравнения.
        /// </returns>
        protected bool Equals(DeviceCurrents other)
        {
            // All three current values must match for two objects to be equal.
            return  Current.Equals(other.Current) &&
                    Average.Equals(other.Average) &&
                    Max.Equals(other.Max);
        }
        #endregion

        #endregion

        public override string ToString()
        {
 	         return string.Format("Current: {0}; Average: {1};  Max: {2}",
                 Current, Average, Max);
        }
    }
}
