/*
 * Writable register 0x22 holding the modem IMEI as an unsigned 64-bit number over 8 bytes, decoded
 * from packed BCD.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Модем IMEI номер.
    /// </summary>
    public class GsmImei : Register<UInt64>
    {
        #region Public properties

        /// <inheritdoc />
        public Boolean IsLittleEndian
        {
            // Fixed to true, and passed as the byte-order flag by both OnDecode and OnEncode.
            get { return true; }
        }

        /// <inheritdoc />
        public override Byte Length
        {
            get { return 8; }
            // Assignments are ignored, so the register always spans 8 bytes.
            set { return; }
        }

        #endregion

        #region Protected methods

        /// <inheritdoc />
        protected override UInt64 OnDecode(Byte[] data)
        {
            // Reads all 8 bytes from offset 0 as BCD digits through BcdToUInt64IntWithCheck.
            return data.BcdToUInt64IntWithCheck(0, Length, IsLittleEndian);
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(UInt64 value)
        {
            // Builds the bytes from the register's Value property as an 8-byte integer through
            // GetBytes.
            return Value.GetBytes(IsLittleEndian, Length);
        }

        #endregion

        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x22; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion
    }    
}
