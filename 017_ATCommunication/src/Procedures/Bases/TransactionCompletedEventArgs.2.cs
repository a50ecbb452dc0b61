namespace AT.Communication.Procedures.Bases
{
    /// <summary>
    ///  Обработчик события о завершении команды
    /// </summary>
    /// <param name="communicationHandler">Сервис коммуникации</param>
    /// <param name="args">Аргументы состояния коммандного сервиса</param>
    public delegate void TransactionCompletedEventHandler(CommunicationHandlerBase communicationHandler, TransactionCompletedEventArgs args);

    /// <summary>
    /// Статусы трансакций
    /// </summary>
    public enum TransactionStatus
    {
        /// <summary>
        /// Трансакция успешно завершена
        /// </summary>
        CompletedSuccessfully,
        /// <summary>
        /// Таймаут ожидания
        /// </summary>
        Timeout,
        /// <summary>
        /// Трансакция была прервана
        /// </summary>
        Aborted,
        /// <summary>
        /// Ошибка
        /// </summary>
        Error,
    }
}
