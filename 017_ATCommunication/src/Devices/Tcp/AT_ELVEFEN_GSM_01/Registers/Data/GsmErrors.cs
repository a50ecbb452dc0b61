using System;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data
{
    /// <summary>
    /// Описывает регистр ошибок.
    /// </summary>
    public class GsmErrors
    {
        /// <summary>
        /// Значение регистра.
        /// </summary>
        public UInt16 ErrorsMask;

        /// <summary>
        /// Статус GSM.
        /// </summary>
        public Byte? GsmStatus;

        #region Public and private members

        #region Equals
        /// <summary>
        /// Определяет равенство двух объектов
        /// </summary>
        /// <returns>
        /// Результат сравнения.
        /// </returns>
        protected bool Equals(GsmErrors other)
        {

            // Lifting to a nullable int makes two missing statuses compare equal, while a missing
            // status and a present one compare unequal.
            return  ErrorsMask.Equals(other.ErrorsMask) &&
                    (Int32?)GsmStatus == other.GsmStatus;
        }
        #endregion

        #endregion

        public override string ToString()
        {
            return string.Format("ErrorsMask: {0}; GsmStatus: {1};",
                ErrorsMask,
                GsmStatus);
        }
    }
}
