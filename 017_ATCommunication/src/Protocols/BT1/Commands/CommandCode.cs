namespace AT.Communication.Protocols.BT1.Commands
{
    /// <summary>
    /// Command code.
    /// </summary>
    public enum CommandCode : int
    {
        /// <summary>
        /// Unknown command.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Сброс приемника
        /// </summary>
        PsionCmdBreakAll = 0x00,

        /// <summary>
        /// Сохранить конфигурацию чтения регистров
        /// </summary>
        PsionCmdSaveReadRegCfg = 0x01,

        /// <summary>
        /// Сохранить таймеры чтения регистров T2
        /// </summary>
        PsionCmdSaveReadRegT2 = 0x02,

        /// <summary>
        /// Ввести интеллектуальный пароль
        /// </summary>
        PsionCmdProgData = 0x04,

        /// <summary>
        /// Запись интеллектуального пароля в память
        /// </summary>
        PsionCmdProgStart = 0x05,

        /// <summary>
        /// Защищённый режим настройки
        /// </summary>
        PsionCmdProgEnd = 0x06,

        /// <summary>
        /// Настройка конечных точек для прослушивания wM-Bus кадров
        /// </summary>
        PsionCmdListienCfgFrames = 0x07,

        /// <summary>
        /// Статус
        /// </summary>
        PsionCmdStatus = 0x08,

        /// <summary>
        /// Отправить команду устройству
        /// </summary>
        PsionCmdRemoteCommand = 0x09,

        /// <summary>
        /// Отправить широковещательную команду
        /// </summary>
        PsionCmdRemoteCommandBroadcast = 0x0A,

        /// <summary>
        /// Считать имя устройства из памяти BlueTooth-модуля
        /// </summary>
        PsionCmdGetBtname = 0x0B,

        /// <summary>
        /// Записать имя устройства в память BlueTooth-модуля.
        /// </summary>
        PsionCmdSetBtname = 0x0C,

        /// <summary>
        /// Считать значение смещения частоты излучения радиомодуля
        /// </summary>
        PsionCmdGetAfcOffset = 0x0D,

        /// <summary>
        /// Записать значение  смещения частоты излучения радиомодуля
        /// </summary>
        PsionCmdSetAfcOffset = 0x0E,

        /// <summary>
        /// Задать ключ шифрования
        /// </summary>
        PsionCmdSetAesKey = 0x0F,

        /// <summary>
        /// Прослушивание эфира для получения пакетов wM-Bus
        /// </summary>
        PsionCmdListienWmbus = 0x40,

        /// <summary>
        /// Сохранить таймеры чтения регистров T2 и прослушивание эфира для кадров wM-Bus
        /// </summary>
        PsionCmdSaveReadRegT2AndListenWmbus = 0x42,

        /// <summary>
        /// Сохранить конфигурацию чтения регистров и прослушивания эфира для получения пакетов wM-Bus
        /// </summary>
        PsionCmdSaveReadRegCfgListenWmbus = 0x41
    }
}
