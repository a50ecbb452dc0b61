using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Удаление задачи из списка.
    /// </summary>
    public class TaskListRemove: CommandBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public TaskListRemove()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        public TaskListRemove(byte[] encodedData) : base(encodedData)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="taskId">Уникальный идентификатор задачи</param>
        public TaskListRemove(ushort taskId)
        {
            // Set before Encode, which serialises TaskId.
            TaskId = taskId;
            Encode();
        }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override CommandCodes Code { get { return CommandCodes.TaskListRemove; } }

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
            // Проверка входных данных.
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }

            // Минимальная длина = 2
            if (encodedData.Length < 2) { throw new ArgumentOutOfRangeException("encodedData"); }

            //Разбор.
            TaskId = BitConverterExtension.ToUInt16(encodedData, 0, true);
        }

        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        protected override byte[] OnEncode()
        {
            // Two bytes, in the byte order selected by the true flag, the same one used by
            // OnDecode; bytes past the first two are ignored when decoding.
            return BitConverterExtension.GetBytes(TaskId, true);
        }

    }

    
}
