using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Состояние GSM сети. 
    /// Предоставляет информацию по текущему состоянию подключения
    /// устройства к вышке сотовой связи. 
    /// </summary>
    public class GsmState : RegisterByte
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            // Network state is written by the device. This side only reads it.
            get { return 0x24; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }

        #endregion
    }    
}
