/*
 * Writable 16-bit register 0x29 counting SMS messages sent this month. RegisterUInt16 does the
 * coding, and this class picks little-endian order.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Количество отправленных смс в этом месяце.
    /// </summary>
    public class GsmNumberOfSmsSentInMonth : RegisterUInt16
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Boolean IsLittleEndian
        {
            // True makes RegisterUInt16 read byte 0 as the low byte, so 0x0A 0x00 means 10.
            get { return true; }
        }

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x29; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
