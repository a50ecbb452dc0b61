/*
 * Request that adds a task to a list. It packs a device filter, task timing and flag settings and
 * an Wmbus payload into a 28-byte header followed by that payload. Decoding reads the same layout
 * back into a Task. The payload length sits at offsets 26–27 and tells decoding how many bytes
 * after offset 28 form the Wmbus frame. Byte 6 is reserved and has to be zero on decode.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Добавление задачи в список.
    /// </summary>
    public class TaskListAdd : CommandBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        public TaskListAdd()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        public TaskListAdd(byte[] encodedData):base(encodedData)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="task">Задача</param>
        public TaskListAdd(Task task)
        {
            // The task is stored and encoded at once, so the encoded bytes exist as soon as the
            // object does.
            Task = task;
            Encode();
        }

        /// <summary>
        /// Код команды.
        /// </summary>
        public override CommandCodes Code { get { return CommandCodes.TaskListAdd; } }

        /// <summary>
        /// Задача.
        /// </summary>
        public Task Task { get; private set; }

        /// <summary>
        /// Позволяет разбирать полученную команду в обьект.
        /// </summary>
        /// <param name="encodedData">Закодированный массив байт.</param>
        /// <exception cref="ArgumentOutOfRangeException"> массив неправильной длины</exception>
        /// <exception cref="ArgumentNullException">Пустой массив.</exception>
        /// <exception cref="ArgumentException">Резервное поле - не ноль.</exception>
        protected override void OnDecode(byte[] encodedData)
        {
            // Проверка входных данных.
            if (encodedData == null) { throw new ArgumentNullException("encodedData"); }

            // Минимальная длина = 2+4+1+1+1+1+6+2+2+2+2+1+1+2 = 28
            if (encodedData.Length < 28) { throw new ArgumentOutOfRangeException("encodedData"); }

            // The reserved byte 6 is checked before any field is parsed, so data with a nonzero
            // reserved byte is rejected.
            if(!CheckNullField(encodedData)) throw new ArgumentException("Null field is not zero", "encodedData");

            //Разбор.
            var wMbusLength = BitConverterExtension.ToUInt16(encodedData, 26, true);
            // Field offsets used in decoding: 0 MField, 2–5 serial number, 7 device type, 8 and 9
            // the two SW bounds, 16, 18, 20 and 22 the four TaskConfig words, 24 flags, 25 CField,
            // and the Wmbus frame from 28.
            Task = new Task(new DeviceFilter(Communication.Protocols.Wmbus.Data.MField.Decode(encodedData, 0), encodedData.GetSubArray(2, 4), 
                encodedData[7], encodedData[8], encodedData[9]), 
                new TaskConfig(BitConverterExtension.ToUInt16(encodedData, 16, true), BitConverterExtension.ToUInt16(encodedData, 18, true)
                , BitConverterExtension.ToUInt16(encodedData, 20, true), BitConverterExtension.ToUInt16(encodedData, 22, true),
                (TaskConfigFlags)encodedData[24], (Communication.Protocols.Wmbus.Data.CFieldTypes)encodedData[25])
                , new Communication.Protocols.Wmbus.Frame(encodedData.GetSubArray(28, wMbusLength), true));
        }
        
        /// <summary>
        /// Позволяет закодировать объект в массив байт.
        /// </summary>
        /// <returns>Массив байт - закодированный объект.</returns>
        /// <exception cref="InvalidOperationException">Пустой массив.</exception>
        protected override byte[] OnEncode()
        {
            // These checks run before any write, so a filter with a missing or short MField or
            // serial number throws InvalidOperationException instead of building a partial buffer.
            if(Task.DeviceFilter.AFields.MField == null) throw new InvalidOperationException(string.Format("{0} is null", "MField"));
            if (Task.DeviceFilter.AFields.MField.Length < 3) throw new InvalidOperationException(string.Format("{0} must have length 3", "MField"));
            if (Task.DeviceFilter.AFields.AFieldSerialNumber == null) throw new InvalidOperationException(string.Format("{0} is null", "AFieldSerialNumber"));
            if (Task.DeviceFilter.AFields.AFieldSerialNumber.Length < 4) throw new InvalidOperationException(string.Format("{0} must have length 4", "MField"));
            if (Task.TaskData == null) throw new InvalidOperationException(string.Format("{0} is null", "TaskData"));
            // TaskData is encoded lazily if that has not happened yet. If EncodedData is still
            // null afterwards, the next line throws with TaskData's stored exception attached.
            if (Task.TaskData.EncodedData == null) Task.TaskData.Encode();
            if (Task.TaskData.EncodedData == null) throw new InvalidOperationException(string.Format("{0} has error", "TaskData"), Task.TaskData.Exception);

            // The fixed header is 28 bytes. Example: a task payload of 10 bytes gives a 38-byte
            // buffer with 10 stored at offsets 26–27.
            var toBuffer = new byte[28 + Task.TaskData.EncodedData.Length];
            //Кодирование.
            BitConverterExtension.GetBytes(Communication.Protocols.Wmbus.Data.MField.GetCode(Task.DeviceFilter.AFields.MField), true, toBuffer, 0);
            // The serial number fills offsets 2–5. Byte 6 keeps the zero from allocation, as
            // decode requires, and offsets 10–15 are left zero as well.
            Task.DeviceFilter.AFields.AFieldSerialNumber.CopyTo(toBuffer, 2);
            toBuffer[7] = Task.DeviceFilter.AFields.AFieldDeviceType;
            toBuffer[8] = Task.DeviceFilter.AFieldSwLb;
            toBuffer[9] = Task.DeviceFilter.AFieldSwUb;
            // The timing values go at offsets 16, 18 and 20, matching the first three TaskConfig
            // words read by OnDecode.
            BitConverterExtension.GetBytes(Task.TaskConfig.WaitTimeout, true, toBuffer, 16);
            BitConverterExtension.GetBytes(Task.TaskConfig.ExecTimeout, true, toBuffer, 18);
            BitConverterExtension.GetBytes(Task.TaskConfig.PreviousTaskId, true, toBuffer, 20);
            //Null поля.
            toBuffer[22] = toBuffer[23] = 0xFF;
            toBuffer[24] = (byte)Task.TaskConfig.TaskConfigFlags;
            toBuffer[25] = (byte)Task.TaskConfig.CField;
            // The payload length is stored as a ushort at offset 26, which is where OnDecode reads
            // it to slice out the Wmbus frame.
            BitConverterExtension.GetBytes((ushort)Task.TaskData.EncodedData.Length, true, toBuffer, 26);
            Task.TaskData.EncodedData.CopyTo(toBuffer, 28);
            return toBuffer;
        }
        
        
        /// <summary>
        /// Проверка обнуления резервных полей.
        /// </summary>
        /// <param name="encodedData">Заероз полей</param>
        /// <returns>Успешно.</returns>
        private bool CheckNullField(byte[] encodedData)
        {
            // b[6] = 0
            return encodedData[6] == 0;
        }
    }
}
