/*
 * Register 0x27 maps 4 bytes to a Data.GsmLacCid as two little-endian 16-bit values, Lac first and
 * then Cid. Encoding mirrors decoding.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Registers;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Текущая сота в которой работает модуль.
    /// </summary>
    public class GsmLacCid : Register<Data.GsmLacCid>
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x27; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }
        
        /// <inheritdoc />
        public override byte Length
        {
            get { return 4;}
            // The setter ignores its value, so the layout stays at 4 bytes.
            set { return; }
        }

        #endregion

        #region Private methods

        /// <inheritdoc />
        protected override Data.GsmLacCid OnDecode(Byte[] data)
        {
            // For example, bytes 0x34 0x12 0x78 0x56 decode to Lac 0x1234 and Cid 0x5678.
            return new Data.GsmLacCid 
            { 
                Lac = BitConverterExtension.ToUInt16(data, 0, true),
                Cid = BitConverterExtension.ToUInt16(data, 2, true)
            };
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(Data.GsmLacCid value)
        {
            // Uses the same offsets and byte order as OnDecode, so a decoded value re-encodes to
            // the same 4 bytes.
            var buffer = new Byte[4];
            value.Lac.GetBytes(true, buffer, 0);
            value.Cid.GetBytes(true, buffer, 2);
            return buffer;
        }
        #endregion

    }    
}
