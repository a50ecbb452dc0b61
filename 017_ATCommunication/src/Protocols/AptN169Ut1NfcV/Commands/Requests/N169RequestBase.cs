/*
 * Base for NFC-V requests that builds the whole outgoing frame: a header, the command code, the
 * payload and a wireless M-Bus CRC-16. Decoding is not supported.
 */
using System;
using System.IO;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests
{
    public abstract class N169RequestBase : CommandDataRequest<byte>
    {
        private const byte ControlByte = 0x00;
        private const byte LengthByte = 0x02;
        private const byte CommandByte = 0x03;

        //Request implementation
        public byte[] N169FrameData { get; set; }

        protected override void OnDecode(byte[] encodedData)
        {
            throw new NotSupportedException();
        }

        protected override byte[] OnEncode()
        {
            // The length byte holds the payload length plus one, so 254 payload bytes is the most
            // that fits in one byte.
            if (N169FrameData.Length > 254)
                throw new InvalidDataException("N169FrameData to long.");

            // The header is the CmdReadDevice constant, the control byte, the length and then this
            // request's Code; for 3 payload bytes the length byte is 4.
            var frame = new byte[] { CommandCodes.CmdReadDevice, ControlByte, (byte)(N169FrameData.Length + 1), Code };

            // The CRC covers the command code together with the payload, so the code is copied out
            // to start the checked block.
            var lengthPack = frame.GetSubArray(3, 1);

            if (N169FrameData.Length != 0)
                lengthPack = lengthPack.Merge(N169FrameData);

            var crc = new Crc16Wmbus();
            lengthPack = crc.AppendCrc(lengthPack);

            // Removes the command code again, because the header already ends with it; what
            // remains is the payload followed by the CRC.
            lengthPack = lengthPack.GetSubArray(1, lengthPack.Length-1);
            
            return frame.Merge(lengthPack);
        }
    }
}
