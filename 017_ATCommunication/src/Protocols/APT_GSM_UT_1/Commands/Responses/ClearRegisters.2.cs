using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Стереть регистры.
    /// </summary>
    public class ClearRegisters : CommandDataResponse<byte, byte>
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="registersCodes">Список кодов регистров, которые не удалось очистить.</param>
        public ClearRegisters(byte[] registersCodes)
        {
            // Each byte is one register code the device failed to clear; an empty array means none
            // failed.
            InvalidCodes = registersCodes;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public ClearRegisters()
        {
            
        }

        /// <summary>
        /// Список кодов регистров, которые не удалось очистить.
        /// </summary>
        public byte[] InvalidCodes { get; private set; }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.ClearRegisters; } }

        /// <summary>
        /// Декодирует данные, полученные с устройства.
        /// </summary>
        /// <param name="encodedData">Закодированные данные.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            // The whole payload is taken as the list of codes, with no length prefix; the array is
            // kept as received.
            InvalidCodes = encodedData;
        }

        /// <summary>
        /// Кодирует данные для отправки на устройство.
        /// </summary>
        /// <returns>Массив данных.</returns>
        protected override byte[] OnEncode()
        {
            // The same array is returned, so a null list encodes as null.
            return InvalidCodes;
        }
    }
}
