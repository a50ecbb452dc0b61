using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Имя для номера телефона 2.
    /// Имя передается строкой длиной до 16 символов.
    /// </summary>
    public class GsmPhoneName2 : RegisterAsciiString
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            // Address of the name for phone 2. The numbers and names alternate from 0x2B to 0x32.
            get { return 0x2E; }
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
