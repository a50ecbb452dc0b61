/*
 * Read-only 16-bit register 0x64 holding the count of active FRAM lines. RegisterUInt16 decodes it
 * with little-endian byte order.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о количестве активных линий FRAM. 
    /// </summary>
    public class NumberOfSamples : RegisterUInt16
    {        
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Boolean IsLittleEndian
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x64; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }

        #endregion
    }    
}
