using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Имя для номера телефона 3.
    /// Имя передается строкой длиной до 16 символов.
    /// </summary>
    public class GsmPhoneName3 : RegisterAsciiString
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            // Address of the name for phone 3, paired with the phone number at 0x2F.
            get { return 0x30; }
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
