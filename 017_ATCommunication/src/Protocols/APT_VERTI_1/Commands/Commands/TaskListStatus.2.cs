using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Запрос статуса задачи.
    /// </summary>
    public class TaskListStatus:CommandBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public TaskListStatus()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        public TaskListStatus(byte[] encodedData): base(encodedData) { }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="taskId">Task Id</param>
        public TaskListStatus(ushort taskId)
        {
            TaskId = taskId;
            Encode();
        }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override CommandCodes Code { get { return CommandCodes.TaskListStatus; } }

        /// <summary>
        /// Уникальный идентификатор задачи.
        /// </summary>
        public ushort TaskId { get; private set; }

        /// <summary>
        /// Позволяет разбирать полученную команду в обьект.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        /// <exception cref="ArgumentOutOfRangeException"> массив неправильной длины</exception>
        /// <exception cref="ArgumentNullException">Пустой массив.</exception>
        protected override void OnDecode(byte[] encodedData)
        {
            // Unlike the other commands, null is not rejected here and goes straight to ToUInt16.
            if (encodedData != null && encodedData.Length < 2) { throw new ArgumentOutOfRangeException("encodedData"); }
            // Only the first two bytes are read; any trailing bytes are ignored.
            TaskId = BitConverterExtension.ToUInt16(encodedData, 0, true);
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // Same two-byte layout as TaskListRemove.
            return BitConverterExtension.GetBytes(TaskId, true);
        }
    }
}
