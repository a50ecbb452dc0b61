/*
 * Wraps one BT1 command for sending or receiving. For sending, the public constructor pairs a
 * request with its command field, and OnEncode writes the command code byte, the request payload
 * and a CRC16. For receiving, Find builds a frame that decodes the bytes: listen frames skip the
 * CRC and go whole to the listen answer, while other frames are CRC-checked, stripped of code and
 * CRC, and passed by command code to the matching answer class. Size and checksum failures are
 * stored in Exception instead of thrown.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.BT1
{
    public class Frame : FrameBase
    {
        /// <summary>
        /// Set only by the receiving constructor and passed to the answers that parse wM-Bus
        /// frames.
        /// </summary>
        private readonly CryptoEngineBase _cryptoEngine;
        public CommandField CommandField { get; private set; }
        public CommandData CommandData { get; private set; }

        public Frame(CommandDataRequest request)
        {
            // The field carries AnswerCodes.Ok and the request's code; no crypto engine is needed
            // for encoding.
            CommandField = new CommandField(AnswerCodes.Ok, request.Code, false);
            CommandData = request;
        }

        private Frame(CryptoEngineBase cryptoEngine, byte[] recivedDate) {
            if(cryptoEngine == null) {
                throw new ArgumentNullException("cryptoEngine");
            }

            _cryptoEngine = cryptoEngine;
            Decode(recivedDate);
        }

        protected override void OnDecode(byte[] encodedData) {
            if(encodedData == null || encodedData.Length < 3) {
                Exception = new Exception("Invalid encoded data size");

                return;
            }

            // Listen frames carry no CRC and need the whole array, command byte included, so they
            // are handled before the checksum step.
            CommandCode code = CommandField.GetCommandCode(encodedData[0]);

            if(code == CommandCode.PsionCmdListienWmbus || code == CommandCode.PsionCmdSaveReadRegCfgListenWmbus) {
                if(encodedData.Length < 10) {
                    Exception = new Exception("Invalid encoded data size");

                    return;
                }


                CommandField = new CommandField(encodedData[0]);
                CommandData = new PsionCmdListienWmbus(_cryptoEngine, encodedData);

                return;
            }

            var crc16Calculator = new Crc16();
            byte[] byteBuffer;

            // A CRC check at 0 means the code is byte 0 and the payload runs up to the two CRC
            // bytes, so an 8-byte frame yields bytes 1–5. A check at 1 skips one leading byte,
            // giving bytes 2–5.
            if(crc16Calculator.CheckCrc(encodedData, 0)) {
                byteBuffer = new byte[encodedData.Length - 1 - 2];

                Array.Copy(encodedData, 1, byteBuffer, 0, byteBuffer.Length);

                CommandField = new CommandField(encodedData[0]);
            } else if(crc16Calculator.CheckCrc(encodedData, 1)) {
                byteBuffer = new byte[encodedData.Length - 1 - 1 - 2];

                Array.Copy(encodedData, 2, byteBuffer, 0, byteBuffer.Length);

                CommandField = new CommandField(encodedData[1]);
            } else {
                Exception = new Exception("Invalid checksum");
                return;
            }

            // Codes listed without a case body leave CommandData null; any unlisted code throws
            // ArgumentOutOfRangeException.
            switch(CommandField.CommandCode) {
                case CommandCode.PsionCmdSaveReadRegCfg:
                    CommandData = new PsionCmdSaveReadRegCfg(byteBuffer);

                    break;
                case CommandCode.PsionCmdSaveReadRegT2:
                    CommandData = new PsionCmdSaveReadRegT2(_cryptoEngine, byteBuffer);

                    break;
                case CommandCode.PsionCmdStatus:
                    CommandData = new PsionCmdStatus(byteBuffer);

                    break;
                case CommandCode.PsionCmdGetBtname:
                    CommandData = new PsionCmdGetBtname(byteBuffer);

                    break;
                case CommandCode.PsionCmdGetAfcOffset:
                    CommandData = new PsionCmdGetAfcOffset(byteBuffer);

                    break;
                case CommandCode.PsionCmdSetAesKey:
                    CommandData = new PsionCmdSetAesKey(byteBuffer);

                    break;
                case CommandCode.PsionCmdSaveReadRegT2AndListenWmbus:
                    CommandData = new PsionCmdSaveReadRegT2AndListenWmbus(_cryptoEngine, byteBuffer);

                    break;
                case CommandCode.Unknown:
                case CommandCode.PsionCmdBreakAll:
                case CommandCode.PsionCmdProgData:
                case CommandCode.PsionCmdProgStart:
                case CommandCode.PsionCmdProgEnd:
                case CommandCode.PsionCmdListienCfgFrames:
                case CommandCode.PsionCmdRemoteCommand:
                case CommandCode.PsionCmdRemoteCommandBroadcast:
                case CommandCode.PsionCmdSetBtname:
                case CommandCode.PsionCmdSetAfcOffset:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // An answer that recorded its own error makes the whole decode throw.
            if(CommandData != null && CommandData.HasError) {
                throw CommandData.Exception;
            }
        }

        /// <summary>
        /// Rejects a null engine and returns null for null or under-three-byte input; otherwise it
        /// returns a decoded frame whose Exception may be set.
        /// </summary>
        public static Frame Find(CryptoEngineBase cryptoEngine, byte[] recivedData)
        {
            if(cryptoEngine == null) {
                throw new ArgumentNullException("cryptoEngine");
            }

            if(recivedData == null) {
                return null;
            }

            if(recivedData.Length < 3) {
                return null;
            }

            
            return new Frame(cryptoEngine, recivedData);
        }

        protected override byte[] OnEncode() {
            if(CommandData == null) {
                throw new Exception("CommandData is not set!");
            }

            CommandData.Encode();

            // A null payload is sent as just the code byte and CRC; PsionCmdBreakAll's three zero
            // bytes give [code, 0, 0, 0] before the CRC.
            byte[] commandData = CommandData.EncodedData ?? ArrayExtension.Empty;
            byte[] bytesToEncode = new byte[commandData.Length + 1]; // +1 ->  CommandCode

            bytesToEncode[0] = (byte)CommandData.Code;

            commandData.CopyTo(bytesToEncode, 1);

            // OnDecode removes the last two bytes as this CRC.
            return new Crc16().AppendCrc(bytesToEncode);
        }

    }
}
