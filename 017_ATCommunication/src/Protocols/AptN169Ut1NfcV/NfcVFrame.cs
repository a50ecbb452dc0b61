/*
 * Frame for NFC-V exchanges. It decodes received bytes into a request or a response object chosen
 * by the command byte. Encoding just returns the command data's own bytes, because N169RequestBase
 * already builds the complete frame. In byte 0 of a decoded frame, bit 0x02 marks a response and
 * bit 0x04 marks a communication error. Decoding checks the CRC over the command, header and
 * payload, except when the error bit is set.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AptN169Ut1NfcV
{
    public class NfcVFrame : FrameBase
    {
        public bool IsResponse { get; protected set; }

        public byte Status { get; protected set; }

        /// <summary>
        /// Two bytes taken from offsets 4–5 of a response.
        /// </summary>
        public byte[] MField { get; protected set; }

        /// <summary>
        /// Four bytes taken from offsets 6–9 of a response.
        /// </summary>
        public byte[] AField { get; protected set; }

        public byte W { get; protected set; }

        public byte M { get; protected set; }

        public NfcVFrame(CommandDataRequest<byte> request)
        {
            CommandData = request;

            Encode();
        }

        public NfcVFrame(CommandDataResponse<byte, byte> response)
        {
            CommandData = response;

            Encode();
        }

        public NfcVFrame(byte[] receivedBytes)
        {
            Decode(receivedBytes);
        }

        protected override void OnDecode(byte[] encodedData)
        {   
            if (encodedData == null) throw new ArgumentNullException("encodedData");

            //if RFU == 0 communication is correct
	        var isCommErr= ((encodedData[0] & 0x04) == 0x04);
            
            //pack
            var packLength = encodedData[2]-1-8;
            
            // Takes the command byte, the header and the data, plus two CRC bytes; with a length
            // of 12 this is 14 bytes, at indices 3–16.
            var packWithOptionalCrc = encodedData.GetSubArray(3 /*controlByte + lengthByte + commandByte */, (encodedData[2]+2));
            
            var crc16 = new Crc16Wmbus();
            
            if (!isCommErr && !crc16.CheckCrc(packWithOptionalCrc))
                throw new AtException(AtErrorCodes.Bt1InvalidCrc);
            
            var cmd = encodedData[3];

            IsResponse = (encodedData[0] & 0x02) == 0x02;
            if (IsResponse)
            {
                // The status simply mirrors the error bit, giving 0 or 4, and is copied into the
                // decoded response's StatusCode.
                Status = (encodedData[0] & 0x04) == 0 ? (byte)0 : (byte)4;

                MField = encodedData.GetSubArray(4, 2);
                AField = encodedData.GetSubArray(6, 4);
                W      = encodedData[10];
                M      = encodedData[11];

                // Data starts after the W and M bytes at offset 12; in the length-12 example this
                // is indices 12–14, with the CRC at 15–16.
                var data = encodedData.Length >= 12 ? encodedData.GetSubArray(12, packLength) : ArrayExtension.Empty;
                
                var cmdData = DecodeResponseData(cmd, data);
                cmdData.StatusCode = Status;

                CommandData = cmdData;
            }
            else
            {
                if (encodedData.Length < 4) throw new FormatException("frame length is less than 4");

                // A request's data is passed on from offset 2, without the last two bytes.
                var data = encodedData.Length >= 4 ? encodedData.GetSubArray(2, encodedData.Length - 4) : ArrayExtension.Empty;

                CommandData = DecodeRequestData(cmd, data);
            }

            // Errors recorded by the command data during decode are raised here as an exception.
            if (CommandData.HasError)
                throw new Exception("CommandData has error", CommandData.Exception);
        }

        protected override byte[] OnEncode()
        {
            // The command data is encoded again on each call, so the frame always reflects its
            // current fields.
            CommandData.Encode();

            return CommandData.EncodedData;
        }

        /// <summary>
        /// Supports only the read-device and write-device commands; any other code throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected CommandDataBase DecodeRequestData(byte cmd, byte[] encodedData)
        {
            CommandDataBase data;

            switch (cmd)
            {
                case CommandCodes.CmdReadDevice:
                    data = new Commands.Requests.ReadDevice();
                    break;
                case CommandCodes.CmdWriteDevice:
                    data = new Commands.Requests.WriteDevice();
                    break;
                default:
	                throw new ArgumentOutOfRangeException();
            }

            data.Decode(encodedData);

            return data;
        }

        /// <summary>
        /// Supports read-device, write-device and write-clock responses; any other code throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected CommandDataResponse<byte,byte> DecodeResponseData(byte cmd, byte[] encodedData)
        {
            CommandDataResponse<byte, byte> data;

            switch (cmd)
            {
                case CommandCodes.CmdReadDevice:
                    data = new Commands.Responses.ReadDevice();
                    break;
                case CommandCodes.CmdWriteDevice:
                    data = new Commands.Responses.WriteDevice();
                    break;
                case CommandCodes.CmdWriteClock:
                    data = new Commands.Responses.WriteClock();
		            break;
                default:
	                throw new ArgumentOutOfRangeException();
            }

            data.Decode(encodedData);

            return data;
        }
    }
}
