/*
 * Writable clock register 0x62 setting the period of automatic data transmission. RegisterClock
 * packs the TransmissionClockPeriod into bits 0–6 and the enable flag into bit 7.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о состоянии и частоте 
    /// автоматической передачи данных.
    /// </summary>
    public class TransmissionClock : RegisterClock<TransmissionClockPeriod>
    {        

        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x62; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }        
        #endregion
    }    
}
