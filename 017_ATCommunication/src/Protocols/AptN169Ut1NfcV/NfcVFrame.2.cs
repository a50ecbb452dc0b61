/*
 * Frame that reads and writes this protocol's bytes. Encoding hands the work to the command, whose
 * EncodedData becomes the frame. Decoding reads a flag byte, a length byte and the command code at
 * offset 3, and checks the CRC unless a flag marks it as not matching. It then takes a response
 * path, which reads fixed address fields before the payload, or a request path. Each path maps the
 * code to a command class and decodes the payload into it, and a command left with an error is
 * rethrown as an exception.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AptN169Ut1NfcV
{
    public class NfcVFrame: FrameBase
    {
        #region Private properties

        /// <summary>
        /// true if frame is response, otherwise false (request)
        /// </summary>
        public bool IsResponse { get; protected set; }

        /// <summary>
        /// 0 = no error
        /// 4 = invalid crc
        /// </summary>
        public byte Status { get; protected set; }


        #endregion

        #region Public properties

        /// <summary>
        /// 2 Byte (only response)
        /// </summary>
        public Byte[] MField { get; protected set; }

        /// <summary>
        /// 4 Byte (only response)
        /// </summary>
        public Byte[] AField { get; protected set; }

        /// <summary>
        /// 1 Byte (only response)
        /// </summary>
        public Byte W { get; protected set; }

        /// <summary>
        /// 1 Byte (only response)
        /// </summary>
        public Byte M { get; protected set; }


        #endregion

        #region Constructors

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

        #endregion

        #region Overriden methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Bit 0x04 of the flag byte marks the CRC as not matching; it both skips the CRC check
            // below and sets Status to 4.
            var isCrcDoesNotMatch = ( encodedData[0] & 0x04)  == 0x04;
            // Byte 2 counts the code byte, 8 address bytes and the payload. With byte 2 = 10, the
            // payload is 1 byte at offset 12, the CRC input spans offsets 3 to 14, and the frame
            // is 15 bytes.
            var dataLength = encodedData[2] - 1 - 8;
            var endDataPosition = encodedData[2] + 2;
            byte[] crcDecodedData = encodedData.GetSubArray(3, endDataPosition);
            var crcGenerator = new Crc16Wmbus();
            // A bad CRC without the 0x04 flag fails the whole decode with Bt1InvalidCrc.
            if (!isCrcDoesNotMatch && !crcGenerator.CheckCrc(crcDecodedData))
            {
                throw new AtException(AtErrorCodes.Bt1InvalidCrc);
            }

            var cmdCode = encodedData[3];

            // Bit 0x02 marks a response; requests built by N169RequestBase start with 0x01, so
            // they decode as requests.
            IsResponse = (encodedData[0] & 0x02) == 0x02;
            if (IsResponse)
            {
                Status = (encodedData[0] & 0x04) == 0x00 ? (byte)0 : (byte)4;
                // MField sits at offsets 4 and 5, AField at 6 to 9, W at 10 and M at 11, all ahead
                // of the payload.
                MField = encodedData.GetSubArray(4, 2);
                AField = encodedData.GetSubArray(6, 4);
                W = encodedData[10];
                M = encodedData[11];
                var responseData = encodedData.Length >= 12 ? encodedData.GetSubArray(12, dataLength) : ArrayExtension.Empty;
                var cmdData = DecodeResponseData(cmdCode,responseData );
                // The frame's status is copied onto the decoded command after its payload is
                // parsed.
                cmdData.StatusCode = Status;
                CommandData = cmdData;
            }
            else
            {
                if (encodedData.Length < 4)
                    throw new FormatException("frame length is less than 4");
                // Takes Length - 4 bytes from offset 2, so a 4-byte frame gives an empty payload.
                var requestData = encodedData.Length >= 4 ? encodedData.GetSubArray(2, encodedData.Length - 4) : ArrayExtension.Empty;
                CommandData = DecodeRequestData(cmdCode, requestData);
            }

            if (CommandData.HasError)
                throw new Exception("CommandData has error", CommandData.Exception);
        }

        protected override byte[] OnEncode()
        {
            // The command builds its own bytes, so the frame adds no header or checksum of its
            // own.
            CommandData.Encode();
            return CommandData.EncodedData;
        }

        protected CommandDataBase DecodeRequestData(Byte cmd, Byte[] encodedData)
        {
            CommandDataBase commandData;

            // Only the read-device and write-device codes decode as requests; the write-clock code
            // throws here.
            switch (cmd)
            {
                case CommandCodes.CmdReadDevice:
                    commandData = new ReadDevice();
                    break;
                case CommandCodes.CmdWriteDevice:
                    commandData = new WriteDevice();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            commandData.Decode(encodedData);

            return commandData;
        }

        protected CommandDataResponse<Byte, Byte> DecodeResponseData(Byte cmd, Byte[] encodedData)
        {
            CommandDataResponse<Byte, Byte> commandData;

            // Unlike the request decoder, this one also accepts the write-clock code.
            switch (cmd)
            {
                case CommandCodes.CmdReadDevice:
                    commandData = new Commands.Responses.ReadDevice();
                    break;
                case CommandCodes.CmdWriteDevice:
                    commandData = new Commands.Responses.WriteDevice();
                    break;
                case CommandCodes.CmdWriteClock:
                    commandData = new Commands.Responses.WriteClock();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            commandData.Decode(encodedData);

            return commandData;
        }


        #endregion
    }
}
