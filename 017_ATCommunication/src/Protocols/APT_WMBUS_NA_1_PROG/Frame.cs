/*
 * Builds and parses this protocol's serial frames. A frame is three sync bytes, a length byte, the
 * command payload and a two-byte checksum over the length byte and payload. FindFramesBytes cuts a
 * raw byte stream into frame-sized pieces by scanning for the sync header. TryDecodeResponse picks
 * the reply class from the payload's first byte and decodes a piece into a new Frame around it.
 * OnDecode needs CommandData set beforehand and passes it the payload. OnEncode has CommandData
 * encode itself and then wraps the result.
 */
using System;
using System.Collections.Generic;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG
{
    public class Frame : FrameBase
    {
        /// <summary>
        /// One checksum instance shared by every frame, used both to compute and to check
        /// checksums.
        /// </summary>
        private static readonly Crc16Fletcher8 Crc16Fletcher8 = new Crc16Fletcher8();

        public byte RealFrameLength
        {
            get
            {
                // Three sync bytes, one length byte, the payload and two checksum bytes: a 5-byte
                // payload gives 11. With no encoded data it reports 7, the same as MinFrameLength.
                if (CommandData != null && CommandData.EncodedData != null)
                    return (byte) (CommandData.EncodedData.Length + 6);

                return 7;
            }
        }

        public CommandBase CommandData { get; private set; }

        /// <summary>
        /// The three-byte header that starts every frame; both ValidateSyncHeader and OnEncode use
        /// it.
        /// </summary>
        private const int UsartSynByte0 = 0x71;
        private const int UsartSynByte1 = 0x0b;
        private const int UsartSynByte2 = 0x71;

        /// <summary>
        /// Three sync bytes, the length byte, one payload byte and two checksum bytes. This is
        /// enough to reach the type byte at index 4.
        /// </summary>
        private const int MinFrameLength = 7;

        public Frame(byte[] recivedData)
        {
            Decode(recivedData);
        }

        /// <summary>
        /// Frame for sending this command, or for decoding a reply into the given object.
        /// </summary>
        public Frame(CommandBase commandData)
        {
            CommandData = commandData;
        }

        /// <summary>
        /// Returns copies of each complete frame found, in stream order. Bytes that do not start a
        /// header are skipped one at a time. Checksums are not checked here. A stray byte followed
        /// by an 8-byte frame with length byte 2 gives one array copied from index 1.
        /// </summary>
        public static List<byte[]> FindFramesBytes(byte[] encodedData)
        {
            var outFrames = new List<byte[]>();

            var index = 0;

            // The loop stops once fewer than MinFrameLength bytes remain, so a short tail is never
            // examined.
            while (index <= encodedData.Length - MinFrameLength) {
                if (ValidateSyncHeader(encodedData, index)) {
                    // The length comes from the frame's own length byte; a frame cut off at the
                    // end of the buffer is left unscanned.
                    var framelength = GetFrameLength(encodedData, index);
                    if (index + framelength > encodedData.Length)
                        break;
                    var outFrame = new byte[framelength];
                    Array.Copy(encodedData, index, outFrame, 0, framelength);
                    outFrames.Add(outFrame);
                    // Jumps past the whole frame, so bytes inside its payload are not rescanned as
                    // headers.
                    index += framelength;
                }
                else {
                    index++;
                }
            }

            return outFrames;
        }

        private static int GetFrameLength(byte[] encodedData, int index)
        {
            // The length byte sits right after the three sync bytes. A value of 5 gives a frame of
            // 4 + 5 + 2 = 11 bytes.
            var datalength = encodedData[index + 3];
            return 4 + datalength + 2; // 4 - sync header + lenght byte, 2 - crc
        }

        private byte GetCommandType(byte[] encodedData)
        {
            // The first payload byte, which holds the response type. Callers must pass at least
            // five bytes.
            return encodedData[4];
        }

        /// <summary>
        /// Creates the reply object that matches the type byte and decodes the frame into a new
        /// Frame holding it. Acknowledgement and error types map to fixed classes. Any other type
        /// is answered by the request in CommandData, whose GetResponse supplies the expected reply
        /// object.
        /// </summary>
        public Frame TryDecodeResponse(byte[] encodedData)
        {
            var commandType = (ResponseTypes)GetCommandType(encodedData);

            ResponseBase newFrame;

            switch (commandType) {
                case ResponseTypes.UfrmAck:
                    newFrame = new UfrmAckResponse();
                    break;
                case ResponseTypes.UfrmNack:
                    newFrame = new UfrmNackResponse();
                    break;
                case ResponseTypes.UfrmNoErrors:
                    newFrame = new UfrmNoErrorsResponse();
                    break;
                case ResponseTypes.UfrmDataError:
                    newFrame = new UfrmDataErrorResponse();
                    break;
                case ResponseTypes.UfrmExecError:
                    newFrame = new UfrmExecErrorResponse();
                    break;
                default:
                    // Data replies depend on the request that was sent, so this frame must have
                    // been built around a RequestBase.
                    if (CommandData == null)
                        throw new Exception("CommandData isn't set.");
                    if (!(CommandData is AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests.RequestBase))
                        throw new Exception("CommandData isn't Request.");

                    newFrame = ((AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests.RequestBase) CommandData).GetResponse();
                    break;
            }

            // ResponseBase then compares the payload's first byte with its Type, so a reply of the
            // wrong kind throws during decoding.
            var result = new Frame(newFrame);
            result.Decode(encodedData);

            return result;
        }

        private static bool ValidateSyncHeader(byte[] encodedData, int index)
        {
            // Returns false rather than throwing when fewer than three bytes remain from index.
            if (encodedData.Length < index + 3)
                return false;

            if (encodedData[index + 0] != UsartSynByte0)
                return false;

            if (encodedData[index + 1] != UsartSynByte1)
                return false;

            if (encodedData[index + 2] != UsartSynByte2)
                return false;

            return true;
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            if (encodedData.Length < MinFrameLength)
                throw new Exception("EncodedData length too short");

            if (!ValidateSyncHeader(encodedData, 0))
                throw new Exception("Invalid sync header");

            var datalength = encodedData[3];

            if (datalength > encodedData.Length - 3 - 2)
                throw new Exception("Frame length incorect");

            // The check runs over datalength + 3 bytes from index 3: the length byte, the payload
            // and the two stored checksum bytes. This matches what OnEncode writes.
            if (!Crc16Fletcher8.CheckCrc(encodedData, 3, datalength + 3))
                throw new Exception("Invalid checksum");

            // Checked after header, length and checksum, so those errors are reported first.
            if (CommandData == null)
                throw new Exception("CommandData must be set");

            // Only the payload, without the length byte or checksum, goes to the command. For
            // replies it starts with the type byte.
            var commandData = new byte[datalength];
            Array.Copy(encodedData, 4, commandData, 0, commandData.Length);

            CommandData.Decode(commandData);
        }

        protected override byte[] OnEncode()
        {
            if (CommandData == null)
                throw new Exception("CommandData must be set");

            // CommandData is encoded on every call, and HasError is read only afterwards.
            CommandData.Encode();

            if (CommandData.HasError)
                throw new Exception("CommandData has errors");

            var commandData = CommandData.EncodedData;

            var result = new byte[4 /* SYNTHEADER + DATALENGTH */ + commandData.Length + 2 /* CRC 16 */];

            result[0] = UsartSynByte0;
            result[1] = UsartSynByte1;
            result[2] = UsartSynByte2;
            // Counts payload bytes only, not the header or checksum.
            result[3] = (byte) commandData.Length;
            commandData.CopyTo(result, 4);

            // The checksum covers result.Length − 5 bytes from index 3, which are the length byte
            // and payload, and fills the last two bytes. For a 2-byte payload the frame is 8
            // bytes; indices 3–5 are summed and the checksum goes to 6–7.
            Crc16Fletcher8.CalculateCrc(result, 3, result.Length - 2 - 3).CopyTo(result, result.Length - 2);

            return result;
        }

        public override string ToString()
        {
            // Uses an empty code when no command object is set.
            return String.Format("AT-WMBUS-NA-1-PROG frame CommandCode: {0}",
                CommandData != null ? CommandData.ToString() : String.Empty);
        }
    }
}
