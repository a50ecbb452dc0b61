/*
 * Writable 16-bit register 0x35 holding the transmission counter. RegisterUInt16 does the coding,
 * and this class picks little-endian order.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Счетчик передач.
    /// </summary>
    public class GsmTransmissionCounter : RegisterUInt16
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Boolean IsLittleEndian
        {
            // With true, bytes 0x2C 0x01 decode to 300.
            get { return true; }
        }

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x35; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
