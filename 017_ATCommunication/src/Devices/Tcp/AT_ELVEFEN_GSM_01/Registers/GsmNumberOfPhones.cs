/*
 * Writable one-byte register 0x2A for the count of phone numbers. RegisterByte does all byte
 * handling, and this class only sets the register number and write access.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Количество номеров телефонов.
    /// </summary>
    public class GsmNumberOfPhones : RegisterByte
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x2A; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
