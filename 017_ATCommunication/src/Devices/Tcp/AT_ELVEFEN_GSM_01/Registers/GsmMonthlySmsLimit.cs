/*
 * Writable one-byte register 0x28 for the monthly SMS limit. RegisterByte supplies all decoding
 * and encoding, and this class only fixes the number and access.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Месячный лимит по смс.
    /// </summary>
    public class GsmMonthlySmsLimit : RegisterByte
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x28; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
