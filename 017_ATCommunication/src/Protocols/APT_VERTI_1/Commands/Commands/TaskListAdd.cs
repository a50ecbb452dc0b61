/*
 * Encodes and decodes the request that adds a task to the task list: a fixed 28-byte header
 * followed by the task data. The header holds the device filter (MField code, serial number,
 * device type and the two AFieldSw bytes), three two-byte task configuration values, a fourth
 * two-byte value, a flags byte, a C-field byte and the length of the task data. Two-byte values
 * are converted with the reversed-endianness flag of the conversion helpers. The Task constructor
 * encodes at once, so missing filter or task fields fail there.
 */
using System;
using AT;
using AT.Communication.Protocols;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{

    /// <summary>
    /// Trida pro prikaz TaskListAdd.
    /// </summary>
    public class TaskListAdd : CommandBase
    {

        #region Public properties

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.TaskListAdd;

        /// <summary>
        /// Get: UGA uloha.
        /// </summary>
        public Task Task { get; private set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public TaskListAdd()
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public TaskListAdd(byte[] encodedData) : base(encodedData)
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="task">UGA uloha.</param>
        public TaskListAdd(Task task)
        {
            Task = task;
            // Encoding at once makes a task with missing filter fields fail at construction with
            // InvalidOperationException.
            Encode();
        }



        #endregion
        #region Protected methods

        /// <summary>
        /// Decode encoded data to properties.
        /// </summary>
        /// <param name="encodedData">The encoded data.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            // Zarucim, ze vstupni parametry jsou vyplneny spravne
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // The header alone is 28 bytes, so a task with an empty data block is the smallest
            // payload accepted.
            if (encodedData.Length < 28) throw new ArgumentOutOfRangeException(nameof(encodedData));
            // Byte 6, between the serial number at 2 to 5 and the device type at 7, must be zero.
            if (!CheckNullField(encodedData)) throw new ArgumentException("Null field is not zero", nameof(encodedData));
            // Zpracuji data prikazu
            var lastByte = encodedData.ToUInt16(26, true);

            // Bytes 10 to 15 are not read. The data block starts at offset 28, with the length
            // stored at 26. For example, a stored length of 12 needs at least 40 bytes in total,
            // and bytes past that are ignored.
            Task = new Task(
                new DeviceFilter(MField.Decode(encodedData, 0), encodedData.GetSubArray(2, 4), encodedData[7],
                    encodedData[8], encodedData[9]),
                new TaskConfig(encodedData.ToUInt16(16, true), encodedData.ToUInt16(18, true), encodedData.ToUInt16(20, true),
                    encodedData.ToUInt16(22, true), (TaskConfigFlags) encodedData[24], (CFieldTypes) encodedData[25]),
                new Wmbus.Frame(encodedData.GetSubArray(28, lastByte), true));
        }



        /// <summary>
        /// Encodes command.
        /// </summary>
        /// <returns>Encoded data.</returns>
        protected override byte[] OnEncode()
        {
            // Zarucim, ze vstupni parametry jsou vyplneny spravne
            if (Task.DeviceFilter.AFields.MField == null) throw new InvalidOperationException("MField is null");
            // Only a length below 3 is rejected here.
            if (Task.DeviceFilter.AFields.MField.Length < 3) throw new InvalidOperationException("MField must have length 3");
            if (Task.DeviceFilter.AFields.AFieldSerialNumber == null) throw new InvalidOperationException("AFieldSerialNumber is null");
            // The serial number fills bytes 2 to 5, so fewer than four bytes is rejected.
            if (Task.DeviceFilter.AFields.AFieldSerialNumber.Length < 4) throw new InvalidOperationException("MField must have length 4");
            if (Task.TaskData == null) throw new InvalidOperationException("TaskData is null");
            // Task data is encoded only when it has no encoded form yet. Otherwise its existing
            // bytes are used.
            if (Task.TaskData.EncodedData == null)
            {
                Task.TaskData.Encode();
            }
            // Pokud nelze zakodovat data
            if (Task.TaskData.EncodedData == null)
            {
                // A still-null result means encoding the task data failed, and its stored
                // exception becomes the inner exception.
                throw new InvalidOperationException("TaskData has error", Task.TaskData.Exception);
            }
            // Zakoduji data prikazu
            var buffer = new byte[28 + Task.TaskData.EncodedData.Length];

            // The MField is turned into its code, which fills bytes 0 and 1 ahead of the serial
            // number at offset 2.
            MField.GetCode(Task.DeviceFilter.AFields.MField).GetBytes(true, buffer, 0);
            Task.DeviceFilter.AFields.AFieldSerialNumber.CopyTo(buffer, 2);
            // Byte 6 keeps the zero of the new array, which satisfies the check in OnDecode. Bytes
            // 10 to 15 also stay zero.
            buffer[7] = Task.DeviceFilter.AFields.AFieldDeviceType;
            buffer[8] = Task.DeviceFilter.AFieldSwLb;
            buffer[9] = Task.DeviceFilter.AFieldSwUb;
            // WaitTimeout, ExecTimeout and PreviousTaskId go to offsets 16, 18 and 20 as two-byte
            // values.
            Task.TaskConfig.WaitTimeout.GetBytes(true, buffer, 16);
            Task.TaskConfig.ExecTimeout.GetBytes(true, buffer, 18);
            Task.TaskConfig.PreviousTaskId.GetBytes(true, buffer, 20);
            // Bytes 22 and 23 are written as 0xFF, while OnDecode reads them as the fourth
            // TaskConfig value.
            buffer[22] = buffer[23] = 0xFF;
            buffer[24] = (byte) Task.TaskConfig.TaskConfigFlags;
            buffer[25] = (byte) Task.TaskConfig.CField;
            ((ushort) Task.TaskData.EncodedData.Length).GetBytes(true, buffer, 26);
            // The task data follows the header. For example, 12 bytes of data make a 40-byte
            // buffer, with 12 stored at offset 26.
            Task.TaskData.EncodedData.CopyTo(buffer, 28);

            return buffer;
        }



        #endregion
        #region Private methods

        /// <summary>
        /// Overi, ze nulove pole obsahuje nulu.
        /// </summary>
        private bool CheckNullField(byte[] encodedData)
        {
            // Returns true only when byte 6 is zero. The array must have at least 7 bytes, which
            // OnDecode's 28-byte check ensures.
            return encodedData[6] == 0 ? true : false;
        }



        #endregion
    }
}
