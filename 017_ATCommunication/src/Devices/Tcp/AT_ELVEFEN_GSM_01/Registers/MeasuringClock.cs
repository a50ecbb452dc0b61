/*
 * Writable clock register 0x63 setting how often sensor readings are logged. RegisterClock packs
 * its MeasuringClockPeriod and enable bit into one byte.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о состоянии и частоте записи показаний датчиков.
    /// </summary>
    public class MeasuringClock : RegisterClock<MeasuringClockPeriod>
    {        
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x63; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
