namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// Описывает коды запросов с шлюза к прибору
    /// </summary>
    public enum ReadCommandsCodes : byte
    {
        /// <summary>
        /// Код команды запроса низкого потребления
        /// </summary>
        LowCurrentConsumption = 0x01,

        /// <summary>
        /// Код команды запроса высокого потребления
        /// </summary>
        HighCurrentConsumption = 0x02,

        /// <summary>
        /// Код запроса конфигурации прибора
        /// </summary>
        Configuration = 0x80,

        /// <summary>
        /// Код запроса хранимых значений
        /// </summary>
        StoredReadings = 0x40,

        /// <summary>
        /// Код запроса событий из памяти
        /// </summary>
        StoredEvents = 0x20,

        /// <summary>
        /// Код запроса диагностической информации
        /// </summary>
        DiagnosticParameters = 0x10
    }
}
