/*
 * Encodes and decodes St1 frames: a 0xFFFF preamble, a command byte whose bit 7 marks a response,
 * a protocol field, a one-byte payload length, the payload and a Crc16 checksum over everything
 * after the preamble. OnEncode asks CommandData for its bytes and builds the frame around them.
 * OnDecode checks CRC and preamble, splits the header and turns the payload into a request object
 * through DecodeRequestData. FindFrame scans a receive buffer for the first preamble whose
 * announced length fits and decodes it.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1
{
    /// <summary>
    /// Klasa stanowiąca reprezentację ramki St1. Pozwala   na enkodowanie/dekodowanie ramek.
    /// </summary>
    public class Frame : FrameBase
    {
        /// <summary>
        /// Metoda zwraca preambułę ramki.
        /// </summary>
        public UInt16 Preambule
        {
            get { return 0xFFFF; }
        }

        /// <summary>
        /// Odebrana komenda jest odpowiedzią.
        /// </summary>
        public bool IsResponse { get; private set; }

        /// <summary>
        /// Dane komendy.
        /// </summary>
        public CommandDataBase CommandData { get; set; }

        /// <summary>
        /// Numer kodu komendy.
        /// </summary>
        public CommandCode Command { get; private set; }

        /// <summary>
        /// Protokół transmisji.
        /// </summary>
        public ProtocolTypes ProtocolType { get; set; }

        /// <summary>
        /// Pole L
        /// </summary>
        public Byte LField { get; protected set; }
        #region Konstruktory

        /// <summary>
        /// Inicjalizuje nową instancję klasy <see cref="Frame"/>.
        /// </summary>
        /// <param name="encodedData">Ramka dane do zdekodowania.</param>
        public Frame(Byte[] encodedData)
        {
            this.Decode(encodedData);
        }

        /// <summary>
        /// Inicjalizuje nową instancję klasy <see cref="Frame"/>.
        /// </summary>
        public Frame()
        {
        }

        /// <summary>
        /// Inicjalizuje nową instancję klasy <see cref="Frame"/>.
        /// </summary>
        /// <param name="command"></param>
        public Frame(CommandDataBase command, bool isResponse, ProtocolTypes protocolType)
        {
            CommandData = command;
            ProtocolType = protocolType;
            // IsResponse is only stored here; OnEncode takes the direction bit from
            // CommandData.IsRequest instead.
            IsResponse = isResponse;

            // Encodes immediately, so CommandData must not be null at this point.
            Encode();
        }
        #endregion Konstruktory
        #region Finishers
        /// <summary>
        /// Dekoduje ramkę danych
        /// </summary>
        /// <returns>Zdekodowany frame</returns>
        protected CommandDataBase DecodeRequestData(CommandCode cmd, Byte[] encodedData)
        {
            CommandDataBase data;

            // Payloads are always decoded as request classes, even in response frames. Only these
            // three codes have a payload form, so any other command with LField above zero throws.
            switch (cmd)
            {
                case CommandCode.ProtCmdGetSoft:
                    data = new Commands.Requests.ProtCmdGetSoft();
                    break;

                case CommandCode.ProtCmdWframe:
                    data = new Commands.Requests.ProtCmdWframe();
                    break;
                case CommandCode.ProtCmdDiagnostic:
                    data = new Commands.Requests.ProtCmdDiagnostic();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            data.Decode(encodedData);
            return data;
        }
        #endregion

        #region Implementacja AT.Communication.Protocols.Frames.FrameBase

        /// <summary>
        /// Dekoduje ramkę danych.
        /// </summary>
        protected override void OnDecode(Byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentException("encodedData");
            Crc16 crc = new Crc16();
            // The CRC covers everything from byte 2 to the end, matching OnEncode, which computes
            // it before the two preamble bytes are prepended.
            if (!crc.CheckCrc(encodedData, 2, encodedData.Length - 2))
                throw new FormatException("Invalid CRC");
            // Two 0xFF bytes give 0xFFFF whatever byte order ToUInt16 uses.
            UInt16 preambule = BitConverterExtension.ToUInt16(encodedData, 0);
            if (preambule != Preambule)
                throw new FormatException("Preambule incorrect");
            // Offsets follow OnEncode's layout shifted by the 2-byte preamble: byte 2 is the
            // command, bytes 3-4 the protocol type, byte 5 the length and the payload starts at
            // byte 6. Only byte 3 is read as the protocol type.
            LField = encodedData[5];
            ProtocolType = (ProtocolTypes)(encodedData[3]);
            Byte cmdReceived = encodedData[2];
            IsResponse = ((cmdReceived & 0x80) == 0x80);
            // For example, 0x85 decodes as a response with command code 5.
            Command = (CommandCode)(cmdReceived & 0x7F);
            // With LField 0 the payload is skipped and CommandData keeps its previous value.
            Byte[] subData = (LField > 0) ? encodedData.GetSubArray(6, LField) : null;

            if (subData != null)
                this.CommandData = DecodeRequestData(Command, subData);
        }

        /// <summary>
        /// Метод для кодирования ramki danych
        /// </summary>
        /// <returns>Zakodowana ramka</returns>
        protected override Byte[] OnEncode()
        {
            CommandData.Encode();

            if (CommandData.HasError)
                throw new System.Exception("CommandData has error", CommandData.Exception);
            var packetData = new Byte[4 + CommandData.EncodedData.Length];

            if (CommandData.IsRequest)
            {
                var request = CommandData as CommandDataRequest<CommandCode>;
                if (request == null)
                    throw new Exception("commandData is null");
                packetData[0] = (Byte)request.Code;
            }
            else
            {
                var response = CommandData as CommandDataResponse<CommandCode, AT_WMBUS_06.StatusCodes>;
                if (response == null)
                    throw new Exception("commandData is null");
                // Responses set bit 7 on the command code, and OnDecode strips it again.
                packetData[0] = (Byte)((Byte)response.Code | 0x80);
            }
            BitConverterExtension.GetBytes((UInt16)ProtocolType, true, packetData, 1);
            Int32 length = CommandData.EncodedData.Length;
            // Only the low 8 bits of the length fit, so a 300-byte payload would be announced as
            // 44.
            packetData[3] = (Byte)length;

            if (length > 0)
                Buffer.BlockCopy(CommandData.EncodedData, 0, packetData, 4, length);
            var checkSum = new Crc16();
            byte[] crc = checkSum.AppendCrc(packetData);
            return new byte[] { 0xFF, 0xFF }.Merge(crc);
        }
        #endregion

        /// <summary>
        /// Znajduje ramke
        /// </summary>
        /// <param name="data">Data</param>
        /// <returns>ramka</returns>
        public static Frame FindFrame(Byte[] data)
        {
            if (data == null)
                return null;

            // The bound keeps i + 7 in range, so both the length byte at i + 5 and the two CRC
            // bytes of an empty frame can exist.
            for (int i = 0; i <= data.Length - 8; i++)
            {
                if (data[i] == 0xFF && data[i + 1] == 0xFF)
                {
                    Byte length = data[i + 5];

                    // A frame is six header bytes, the payload and two CRC bytes. With 0xFFFF at
                    // index 3 and a length of 4, the frame spans indexes 3-14 and the buffer needs
                    // at least 15 bytes.
                    if ((i + 8 + length) <= data.Length)
                        return new Frame(data.GetSubArray(i, 8 + length));
                }
            }
            // Reached only when no preamble has a fitting length. A candidate that fails its CRC
            // throws from the Frame constructor rather than letting the scan continue.
            return null;
        }

    }
}
