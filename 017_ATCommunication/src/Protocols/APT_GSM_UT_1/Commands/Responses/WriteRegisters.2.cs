using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Запись регистров в сессию.
    /// </summary>
    public class WriteRegisters : CommandDataResponse<byte, byte>
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="registersCodes">Список кодов регистров, которые не удалось записать.</param>
        public WriteRegisters(byte[] registersCodes)
        {
            // Each byte is one register code the device failed to write.
            InvalidCodes = registersCodes;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public WriteRegisters()
        {
            
        }

        /// <summary>
        /// Список кодов регистров, которые не удалось записать.
        /// </summary>
        public byte[] InvalidCodes { get; private set; }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.WriteRegisters; } }

        /// <summary>
        /// Декодирует данные, полученные с устройства.
        /// </summary>
        /// <param name="encodedData">Закодированные данные.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            // The whole payload is the list of failed codes, stored as received.
            InvalidCodes = encodedData;
        }

        /// <summary>
        /// Кодирует данные для отправки на устройство.
        /// </summary>
        /// <returns>Массив данных.</returns>
        protected override byte[] OnEncode()
        {
            // The stored array is returned unchanged, null included.
            return InvalidCodes;
        }
    }
}
