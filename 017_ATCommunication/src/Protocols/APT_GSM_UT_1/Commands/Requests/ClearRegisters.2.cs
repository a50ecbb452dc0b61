using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Очистка регистров.
    /// </summary>
    public class ClearRegisters:CommandDataRequest<byte>
    {
        #region Properties
        /// <summary>
        /// Коды регистров для очистки.
        /// </summary>
        public byte[] RegistersCodes { get; private set; }
        #endregion



        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.ClearRegisters; } }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="registersCodes">Коды регистров для очистки.</param>
        public ClearRegisters(byte[] registersCodes)
        {
            // The array is stored as given and encoded as the whole payload.
            RegistersCodes = registersCodes;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public ClearRegisters()
        {
            
        }

        /// <summary>
        /// Позволяет разбирать полученную команду в объект.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            // The whole payload is the list of codes to clear, with no length prefix.
            RegistersCodes = encodedData;
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // The array is returned unchanged, so a null list encodes as null.
            return RegistersCodes;
        }
    }
}
