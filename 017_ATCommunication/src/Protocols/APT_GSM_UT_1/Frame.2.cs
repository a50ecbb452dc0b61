/*
 * Builds and parses this protocol's frames. A frame is a leading 0x00 byte, a command byte whose
 * 0x80 bit marks a response, the command data, and a two-byte CRC16 trailer. On decode, a response
 * also carries a status byte right after the command byte. Encoding asks the command data object
 * to encode itself, writes the header, copies the data in and appends the CRC. Decoding checks the
 * CRC, splits off the data by frame kind and hands response data to an object chosen by command
 * code. Request frames cannot be decoded here.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests;
using AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_GSM_UT_1
{
    /// <summary>
    /// The three constructors pass a request, a response or raw received bytes straight to the base
    /// frame.
    /// </summary>
    public class Frame:AT_ELVEFEN_GSM_01.Frame
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса для запроса.
        /// </summary>
        /// <param name="request">Запрос.</param>
        public Frame(CommandDataRequest<byte> request) : base(request) { }

        /// <summary>
        /// Инициализирует новый экземпляр класса для ответа.
        /// </summary>
        /// <param name="response">Ответ.</param>
        public Frame(CommandDataResponse<byte, byte> response) : base(response) { }

        /// <summary>
        /// Инициализирует новый экземпляр класса для разбора данных.
        /// </summary>
        /// <param name="bytesWithoutNet0">Полученный массив с удалённым нулевым байтом из NET.</param>
        public Frame(byte[] bytesWithoutNet0) : base(bytesWithoutNet0) { }

        /// <summary>
        /// Разобрать данные в объект.
        /// Надо заполнить поля:
        /// IsResponse = ???;
        /// IsCorrect = ???;
        /// если HasError тогда ExecError = код ошибки.
        /// CommandData = результат (<see cref="CommandDataBase"/> или <see cref="CommandDataBase{TStatusCode}"/>).
        /// </summary>
        /// <param name="encodedData">Массив данных.</param>
        /// <exception cref="ArgumentNullException">Входной параметр - null.</exception>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // The CRC is checked over the whole array before any field is read, so a corrupted
            // frame fails with FormatException.
            if (!new Crc16().CheckCrc(encodedData)) throw new System.FormatException("Invalid CRC");
            //Разбор кода команды.
            Code = encodedData[1];
            // cmd keeps the raw byte with the response bit still set. The bit is cleared only when
            // the code is passed to DecodeResponseData.
            byte cmd = encodedData[1];
            //Разбор ответа или запроса.
            IsResponse = (cmd & 0x80) == 0x80;
            // For a response the layout is 0x00, command, status, data, CRC(2). Example: a 7-byte
            // response has data at offsets 3–4.
            if (IsResponse)
            {
                // Проверка длинны.
                if (encodedData.Length < 5) { throw new System.FormatException("frame length is less than 5"); }
                //Код статуса.
                Status = encodedData[2];
                //Данные.
                var responseData = encodedData.Length >= 5 ? encodedData.GetSubArray(3, encodedData.Length - 5) : ArrayExtension.Empty;
                //Разбор данных.
                var data = DecodeResponseData((byte)(cmd ^ 0x80), responseData);
                // The status byte is copied onto the decoded object after its own Decode, so the
                // command data carries the frame's status.
                data.StatusCode = encodedData[2];
                // For a request the layout is 0x00, command, data, CRC(2), so a 6-byte request has
                // data at offsets 2–3. DecodeRequestData always throws.
                CommandData = data;
            }
            else
            {
                // Проверка длинны.
                if (encodedData.Length < 4) { throw new System.FormatException("frame length is less than 4"); }
                //Данные.
                var requestData = encodedData.Length >= 4 ? encodedData.GetSubArray(2, encodedData.Length - 4) : ArrayExtension.Empty;
                //Разбор данных.
                CommandData = DecodeRequestData(cmd, requestData);
            }

            // Проверка результата разбора – может возникать при разборе полей.
            if (CommandData.HasError) { throw new ArgumentException("CommandData has error", CommandData.Exception); }
        }

        /// <summary>
        /// Закодировать фрейм.
        /// </summary>
        /// <returns> Массив закодированных данных.</returns>
        /// <exception cref="System.InvalidOperationException">Фрейм cтроится на основании запроса или ответа.</exception>
        protected override byte[] OnEncode()
        {

            // Encoding the command data first refreshes EncodedData and surfaces any encoding
            // error before the frame is built.
            CommandData.Encode();
            if (CommandData.HasError)
            {
                throw new InvalidOperationException("CommandData has error", CommandData.Exception);
            }

            // The two extra bytes hold the leading zero and the command code. The CRC is appended
            // later by AppendCrc, which returns a new array.
            var bytes = new byte[(CommandData.EncodedData != null ? CommandData.EncodedData.Length : 0) + 2];

            // IsRequest decides whether the command byte is written as-is or with the response bit
            // set.
            if (CommandData.IsRequest)
            {
                var commandData = CommandData as CommandDataRequest<byte>;
                if (commandData == null) { throw new InvalidOperationException("commandData is null"); }
                bytes[0] = 0x00;
                bytes[1] = commandData.Code;
            }
            else
            {
                var commandData = CommandData as CommandDataResponse<byte,byte>;
                if (commandData == null) { throw new InvalidOperationException("commandData is null"); }
                bytes[0] = 0x00;
                // Setting bit 0x80 marks a response. For example, ReadRegisters 0x22 becomes 0xA2,
                // and OnDecode's XOR with 0x80 turns it back into 0x22.
                bytes[1] = (byte)(commandData.Code | 0x80);
            }

            // Empty or null data is skipped, leaving a two-byte header before the CRC.
            if (CommandData.EncodedData != null && CommandData.EncodedData.Length != 0) { 
                Buffer.BlockCopy(CommandData.EncodedData, 0, bytes, 2, CommandData.EncodedData.Length);
            }
            bytes = new Crc16().AppendCrc(bytes);
            return bytes;
        }

        /// <summary>
        /// Декодирование данных запроса.
        /// </summary>
        /// <param name="cmd">Код команды.</param>
        /// <param name="encodedData">Закодированные данные.</param>
        /// <returns>Объект, содержащий данные команды.</returns>
        protected override CommandDataBase DecodeRequestData(byte cmd, byte[] encodedData)
        {
            // Request frames have no decoder in this class, so decoding any frame without the 0x80
            // bit ends here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Декодирование данных ответа.
        /// </summary>
        /// <param name="cmd">Код команды.</param>
        /// <param name="encodedData">Закодированные данные.</param>
        /// <returns>Объект, содержащий данные команды.</returns>
        protected override CommandDataResponse<byte, byte> DecodeResponseData(byte cmd, byte[] encodedData)
        {
            CommandDataResponse<byte, byte> data;
            // cmd arrives with the response bit already cleared. Each known code gets a fresh,
            // empty response object, and an unknown code throws ArgumentOutOfRangeException.
            switch (cmd)
            {
                case CommandCodes.StartLocalSession:
                    data = new StartLocalSession();
                    break;
                case CommandCodes.WriteRegisters:
                    data = new Commands.Responses.WriteRegisters();
                    break;
                case CommandCodes.ReadRegisters:
                    data = new Commands.Responses.ReadRegisters();
                    break;
                case CommandCodes.ClearRegisters:
                    data = new Commands.Responses.ClearRegisters();
                    break;
                case CommandCodes.ReadSampleBuffer:
                    data = new Commands.Responses.ReadSampleBuffer();
                    break;
                case CommandCodes.ConfirmSampleBufferRead:
                    data = new Commands.Responses.ConfirmSampleBufferRead();
                    break;
                case CommandCodes.ForceTransmission:
                    data = new Commands.Responses.ForceTransmission();
                    break;
                case CommandCodes.CloseTransmission:
                    data = new Commands.Responses.CloseTransmission();
                    break;
                case CommandCodes.EnterPukAndNewPin:
                    data = new Commands.Responses.EnterPukAndNewPin();
                    break;
                case CommandCodes.TestCommSettings:
                    data = new Commands.Responses.TestCommSettings();
                    break;
                case CommandCodes.SwitchToWirelessBootloader:
                    data = new Commands.Responses.SwitchToWirelessBootloader();
                    break;
                case CommandCodes.ChangeSimPin:
                    data = new Commands.Responses.ChangeSimPin();
                    break;
                case CommandCodes.ClearRegisterWithMask:
                    // The response type for this code is the internal ClearRegistersWithMask
                    // class.
                    data = new Commands.Responses.ClearRegistersWithMask();
                    break;
                case CommandCodes.ResetInterfaceState:
                    data = new Commands.Responses.ResetInterfaceState();
                    break;
                case CommandCodes.EnterStockMode:
                    data = new Commands.Responses.EnterStockMode();
                    break;
                case CommandCodes.BatteryService:
                    data = new Commands.Responses.BatteryService();
                    break;
                default:    //Неизвестный кодп.
                    throw new ArgumentOutOfRangeException();
            }
            // The chosen object parses the data. OnDecode then checks its HasError flag and
            // rethrows any stored exception.
            data.Decode(encodedData);
            return data;
        }
    }
}
