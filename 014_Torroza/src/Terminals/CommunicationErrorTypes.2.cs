namespace Torroza.Terminals
{
    /// <summary>
    /// No explicit values are set, so members are numbered 0 to 5 in declaration order. Reordering
    /// them changes the numbers and the exception messages.
    /// </summary>
    public enum CommunicationErrorTypes
    {
        /// <summary>
        /// Соединение с терминалом разорвано
        /// </summary>
        DeviceDisconnected,

        /// <summary>
        /// Не найден файл базы данных
        /// </summary>
        DatabaseNotFound,

        /// <summary>
        /// Ошибка чтения базы данных
        /// </summary>
        DatabaseReadError,

        /// <summary>
        /// Ошибка записи базы данных
        /// </summary>
        DatabaseWriteError,

        /// <summary>
        /// Не установлен WMDC, ActiveSync на компьютере !!!
        /// </summary>
        WmdcActiveSyncNotInstalled,

        /// <summary>
        /// Не установлен SQLite на компьютере !!!
        /// </summary>
        SQLiteNotInstalled,
    }
}
