/*
 * Read-only byte register 0x18 holding the number of recording intervals in hysteresis mode.
 * RegisterByte does all decoding.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Количество интервалов записи в режиме гистерезиса.
    /// </summary>
    public class NumberOfChanges : RegisterByte
    {        
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x18; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }

        #endregion
    }    
}
