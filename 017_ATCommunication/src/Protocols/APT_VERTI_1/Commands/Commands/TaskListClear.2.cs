namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Очистка списка задач.
    /// </summary>
    public class TaskListClear : CommandBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public TaskListClear()
        {
            // The command has no payload, so it is encoded at once with only its code.
            Encode();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        public TaskListClear(byte[] encodedData) : base(encodedData)
        {
        }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override CommandCodes Code { get { return CommandCodes.TaskListClear; } }
    }
}
