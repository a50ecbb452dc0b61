/*
 * Base for Danfoss answers: a 4-byte body of status, command code and 16-bit Data, passed to
 * Crc8.AppendCrc on encode and to CheckCrc on decode. Subclasses only supply Code. What these
 * overrides throw is caught by EncodedDataBase.Decode and Encode and stored in Exception.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Danfoss.Data
{
    public abstract class DanfossAnswerBase : CommandDataResponse<CommandCodes, StatusCodes>
    {

        #region Properties

        public short Data { get; set; }

        #endregion Properties

        #region Constructors

        protected DanfossAnswerBase(StatusCodes status)
        {
            StatusCode = status;
            Data = 0;
        }

        protected DanfossAnswerBase(StatusCodes status, short data)
        {
            StatusCode = status;
            Data = data;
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
            // The whole received array is handed to CheckCrc, because Frame passes the full frame
            // unchanged.
            if (!crc.CheckCrc(encodedData))
            {
                throw new Exception("Invalid CRC");
            }
            // Byte 1, the command code, is not read back: the concrete type already fixes it.
            StatusCode = (StatusCodes)encodedData[0];
            Data = encodedData.ToInt16(2, false);
        }

        protected override byte[] OnEncode()
        {
            // Layout before the CRC: [0] status, [1] command code, [2..3] Data.
            var toSend = new byte[4];
            toSend[0] = (byte)StatusCode;
            toSend[1] = (byte)Code;
            Array.Copy(Data.GetBytes(false), 0, toSend, 2, 2);
            var crc = new Crc8();
            return crc.AppendCrc(toSend);
        }

        #endregion EncodedData Overrides
    }
}
