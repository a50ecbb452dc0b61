/*
 * Writable register 0x26 for the received GSM signal level. It is a signed byte, so RegisterSByte
 * can return negative levels.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Уровень принимаемого сигнала GSM. 
    /// </summary>
    public class GsmRssi : RegisterSByte
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x26; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
