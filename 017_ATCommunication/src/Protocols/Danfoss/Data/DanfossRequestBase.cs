/*
 * Base for Danfoss requests: a 4-byte body of command code, address and 16-bit Data, passed to
 * Crc8.AppendCrc on encode. Concrete requests fix Code. They either pass an address and data to
 * the protected constructor or use the parameterless one, which leaves both 0 until Decode fills
 * them.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Danfoss.Data
{
    public abstract class DanfossRequestBase : CommandDataRequest<CommandCodes>
    {

        #region Properties

        /// <summary>
        /// Gets or sets adres.
        /// </summary>
        public byte Address { get; set; }

        public ushort Data { get; set; }


        #endregion Properties

        #region Constructors

        protected DanfossRequestBase(byte address, ushort data)
        {
            Address = address;
            Data = data;
        }

        protected DanfossRequestBase()
        {
        }
        #endregion Constructors

        #region EncodedData Overrides

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }
            var crc = new Crc8();
            if (!crc.CheckCrc(encodedData))
            {
                throw new Exception("Invalid CRC");
            }
            // Byte 0 holds the command code and is not re-read, since Frame has already used it to
            // choose this type.
            Address = encodedData[1];
            Data = encodedData.ToUInt16(2, false);
        }

        protected override byte[] OnEncode()
        {
            // Layout before the CRC: [0] command code, [1] Address, [2..3] Data. Read requests
            // send Data 0.
            var toSend = new byte[4];
            toSend[0] = (byte)Code;
            toSend[1] = Address;
            Array.Copy(Data.GetBytes(), 0, toSend, 2, 2);
            var crc = new Crc8();
            return crc.AppendCrc(toSend);
        }
        #endregion EncodedData Overrides
    }
}
