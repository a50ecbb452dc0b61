namespace AT.Communication.Procedures.Bases.Commands
{
    /// <summary>
    ///  Обработчик события о завершении команды
    /// </summary>
    /// <param name="command">Команда</param>
    /// <param name="args">Аргументы состояния коммандного сервиса</param>
    internal delegate void CommandCompletedEventHandler(CommandBase command, CommandCompletedEventArgs args);

    /// <summary>
    /// Статусы команд
    /// </summary>
    internal enum CommandStatus
    {
        /// <summary>
        /// Команда успешно завершена
        /// </summary>
        CompletedSuccessfully,
        /// <summary>
        /// Таймаут ожидания
        /// </summary>
        Timeout,
        /// <summary>
        /// Команда была прервана
        /// </summary>
        Aborted,
        /// <summary>
        /// Ошибка
        /// </summary>
        Error,
    }
}
