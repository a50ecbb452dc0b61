namespace AT.Communication.Procedures.Bases.Procedures
{
    /// <summary>
    ///  ProcedureCompletedEventHandler
    /// </summary>
    /// <param name="procedure">ProcedureBase</param>
    /// <param name="args">eventArgs</param>
    public delegate void ProcedureCompletedEventHandler(ProcedureBase procedure, ProcedureCompletedEventArgs args);

    /// <summary>
    /// Статусы процедур
    /// </summary>
    public enum ProcedureStatus
    {
        /// <summary>
        /// Процедура успешно завершена
        /// </summary>
        CompletedSuccessfully,
        /// <summary>
        /// Таймаут ожидания
        /// </summary>
        Timeout,
        /// <summary>
        /// Процедура была прервана
        /// </summary>
        Aborted,
        /// <summary>
        /// Ошибка
        /// </summary>
        Error,
    }
}
