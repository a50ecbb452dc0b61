/*
 * Base for requests that build their own framed bytes. The result is a 4-byte header of 0x01,
 * ControlByte, payload length + 1 and Code, then the payload, then a Crc16Wmbus checksum over Code
 * and payload.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests
{
    public abstract class N169RequestBase : CommandDataRequest<Byte>
    {
        private const byte ControlByte = 0x00;
        private const byte LengthByte = 0x02;
        private const byte CommandByte = 0x03;

        public byte[] N169FrameData { get; set; }

        protected override byte[] OnEncode()
        {
            // The length byte stores the payload length + 1, so 254 is the most payload that fits
            // in a byte.
            if (N169FrameData.Length > 254)
            {
                throw new System.IO.InvalidDataException("N169FrameData to long.");
            }
            byte[] encodedData = new byte[] { 0x01, ControlByte, (byte)(N169FrameData.Length + 1), Code };
            byte[] crcData = encodedData.GetSubArray(CommandByte, 1);
            if (N169FrameData.Length != 0)
            {
                crcData = crcData.Merge<byte>(N169FrameData);
            }
            var crcGenerator = new Crc16Wmbus();
            crcData = crcGenerator.AppendCrc(crcData);
            // Drops the Code byte, which is already in the header, so only payload and CRC are
            // appended. For example, 3 payload bytes give a length byte of 4.
            crcData = crcData.GetSubArray(1, crcData.Length - 1);
            encodedData = encodedData.Merge<byte>(crcData);
            return encodedData;

        }

    }
}
