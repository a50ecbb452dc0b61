using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о пороговом напряжении в мВ для формирования тревоги “Разряд батареи”. 
    /// </summary>
    public class LowVoltageAlarmTresh : RegisterUInt16
    {        
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Boolean IsLittleEndian
        {
            // The threshold is in millivolts and sent low byte first. For example, 3300 mV is sent
            // as E4 0C.
            get { return true; }
        }

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x0C; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }
}
