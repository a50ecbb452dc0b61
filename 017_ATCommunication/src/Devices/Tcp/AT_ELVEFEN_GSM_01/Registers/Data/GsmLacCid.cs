/*
 * Holds a cell's Lac and Cid as two unsigned 16-bit values. It can be built empty, from two given
 * numbers, or from a 4-byte array, and ToString prints both values.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data
{
    /// <summary>
    /// Описывает данные для работы с Lac/Cid устройства AT_ELVEFEN_GSM_01
    /// </summary>
    public class GsmLacCid
    {
        #region Public and private members
        /// <summary>
        /// ID lac.
        /// </summary>
        public UInt16 Lac;
        
        /// <summary>
        /// ID сота.
        /// </summary>
        public UInt16 Cid;

        /// <inheritdoc />
        public GsmLacCid() {}
        
        /// <inheritdoc />
        public GsmLacCid(Byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // The array must hold exactly 4 bytes, two per field; a 3- or 5-byte array raises
            // FormatException.
            if (data.Length != 4)
                throw new FormatException("Data lenght is incorrect");

            // This constructor takes Cid from bytes 0–1 and Lac from bytes 2–3 with the
            // extension's default byte order, while the Lac/Cid register's OnDecode places Lac
            // first.
            Cid = data.ToUInt16(0);
            Lac = data.ToUInt16(2);
        }

        /// <inheritdoc />
        public GsmLacCid(UInt16 cid, UInt16 lac)
        {
            Cid = cid;
            Lac = lac;
        }
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("Lac: {0}; Cid: {1};",
                Lac,
                Cid);
        }
    }
}
