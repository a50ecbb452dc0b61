namespace AT.Communication.Protocols.APT_GSM_UT_1
{
    /// <summary>
    /// Коды команд.
    /// </summary>
    public class CommandCodes
    {
        // TCP_INTERFACE
        /// <summary>
        /// Стартовая команда для сервер сессии.
        /// </summary>
        public const byte StartLocalSession = 0x20;

        /// <summary>
        /// Запись регистров в приемо-передатчик.
        /// </summary>
        public const byte WriteRegisters = 0x21;

        /// <summary>
        /// Чтение регистров с приемо-передатчика.
        /// </summary>
        public const byte ReadRegisters = 0x22;

        /// <summary>
        /// Очистка регистров приемо-передатчика.
        /// </summary>
        public const byte ClearRegisters = 0x23;

        /// <summary>
        /// Чтение буфера выборок.
        /// </summary>
        public const byte ReadSampleBuffer = 0x24;

        /// <summary>
        /// Подтверждение чтения буфера выборок.
        /// </summary>
        public const byte ConfirmSampleBufferRead = 0x25;

        /// <summary>
        /// Команда ПРИНУДИТЕЛЬНО открыть канал связи с АСКУЭ 
        /// </summary>
        public const byte ForceTransmission = 0x26;

        /// <summary>
        /// Команда закрыть зашифрованный канал связи с Интернетом.
        /// </summary>
        public const byte CloseTransmission = 0x27;

        /// <summary>
        /// Ввод пинкода симкарт при первом включении..
        /// </summary>
        public const byte EnterPukAndNewPin = 0x28;


        /// <summary>
        /// Тестирование настроек связи.
        /// </summary>
        public const byte TestCommSettings = 0x29;


        /// <summary>
        /// Переход в загрузчик ради записи новой или фиксированной конфигурации.
        /// </summary>
        public const byte SwitchToWirelessBootloader = 0x2A;

        /// <summary>
        /// Сменить пин сим карты.
        /// </summary>
        public const byte ChangeSimPin = 0x2B;

        /// <summary>
        /// Очистить регистр с маской.
        /// </summary>
        public const byte ClearRegisterWithMask = 0x2C;

        /// <summary>
        /// Сбросить состояние интерфейса.
        /// </summary>
        public const byte ResetInterfaceState = 0x2D;

        /// <summary>
        /// Переход в заводской режим..
        /// </summary>
        public const byte EnterStockMode = 0x2E;

        /// <summary>
        /// Работы с батареей.
        /// </summary>
        public const byte BatteryService = 0x2F;
    }
}
