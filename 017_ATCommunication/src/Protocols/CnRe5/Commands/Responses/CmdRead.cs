/*
 * Binary reply to a read command that carries four 16-bit values in eight bytes. Decoding reads
 * them at offsets 0, 2, 4 and 6. Encoding writes them back at the same offsets with the same
 * byte-order flag, so the two mirror each other.
 */
using System;
using AT.Communication.Protocols.CnRe5.Commands;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.CnRe5.Commands.Responses
{
    public class CmdRead : CommandDataResponse<CommandCode, StatusCodes>
    {
        public override CommandCode Code
        {
            get { return CommandCode.CmdRead; }
        }

        public ushort Interface1;
        public ushort Interface2;
        public ushort Interface3;
        public ushort Interface4;

        protected override void OnDecode(byte[] encodedData)
        {
            // Null throws ArgumentException, not ArgumentNullException. Fewer than eight bytes
            // also throws, while any bytes beyond the eighth are ignored.
            if (encodedData == null)
            {
                throw new ArgumentException("encodedData");
            }
            if (encodedData.Length < 8)
            {
                throw new ArgumentException("encodedData");
            }
            if (encodedData.Length == 0)
            {
                return;
            }

            Interface1 = BitConverterExtension.ToUInt16(encodedData, 0, false);
            Interface2 = BitConverterExtension.ToUInt16(encodedData, 2, false);
            Interface3 = BitConverterExtension.ToUInt16(encodedData, 4, false);
            Interface4 = BitConverterExtension.ToUInt16(encodedData, 6, false);
        }

        protected override byte[] OnEncode()
        {
            // The output is always eight bytes, however many bytes were decoded.
            var encoded = new byte[8];

            BitConverterExtension.GetBytes(Interface1, false, encoded, 0);
            BitConverterExtension.GetBytes(Interface2, false, encoded, 2);
            BitConverterExtension.GetBytes(Interface3, false, encoded, 4);
            BitConverterExtension.GetBytes(Interface4, false, encoded, 6);

            return encoded;
        }
    }
}
