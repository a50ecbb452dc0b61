using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Имя для номера телефона 1.
    /// Имя передается строкой длиной до 16 символов.
    /// </summary>
    public class GsmPhoneName1 : RegisterAsciiString
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            // Address of the name for phone 1. It sits right after that phone's number (0x2B).
            get { return 0x2C; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override Byte MaxCharactersCount
        {
            get { return 16; }
        }
        #endregion
    }    
}
