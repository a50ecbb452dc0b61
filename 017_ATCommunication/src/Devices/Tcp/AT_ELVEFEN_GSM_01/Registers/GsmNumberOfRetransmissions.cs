/*
 * Writable one-byte register 0x38 for the number of SMS notification retransmissions. RegisterByte
 * handles the byte, while this class narrows its bounds.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Число ретрансляций уведомлений по смс.
    /// </summary>
    public class GsmNumberOfRetransmissions : RegisterByte
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte MaxValue
        {
            // Replaces RegisterByte's upper bound with 5.
            get { return 5; }
        }

        /// <inheritdoc />
        public override Byte MinValue
        {
            // Replaces the lower bound with 1, so zero falls outside the declared range.
            get { return 1; }
        }

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x38; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
