/*
 * Writable ASCII register 0x2B for phone number 1. RegisterAsciiString does the coding and rejects
 * strings longer than 16 characters on encode and decode.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Номер телефона 1.
    /// Номер передается строкой длиной до 16 символов.
    /// </summary>
    public class GsmPhoneNumber1 : RegisterAsciiString
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x2B; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override Byte MaxCharactersCount
        {
            // Also becomes the initial Length, because the base constructor copies it.
            get { return 16; }
        }
        #endregion
    }    
}
