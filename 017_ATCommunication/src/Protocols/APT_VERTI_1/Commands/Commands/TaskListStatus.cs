using System;


using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Trida pro prikaz TaskListStatus.
    /// </summary>
    public class TaskListStatus : CommandBase
    {
        #region Public properties

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.TaskListStatus;

        /// <summary>
        /// Get: Stavova polozka tasku.
        /// </summary>
        public ushort TaskId { get; private set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public TaskListStatus()
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public TaskListStatus(byte[] encodedData) : base(encodedData)
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="taskId">Id stavove polozky.</param>
        public TaskListStatus(ushort taskId)
        {
            TaskId = taskId;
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
            // Needs at least two bytes for the task ID. Extra bytes are ignored.
            if (encodedData != null && encodedData.Length < 2) throw new ArgumentOutOfRangeException(nameof(encodedData));

            // Same byte order as OnEncode, so the ID round-trips.
            TaskId = encodedData.ToUInt16(0, reverseEndianness: true);
        }



        /// <summary>
        /// Encodes command.
        /// </summary>
        /// <returns>Encoded data.</returns>
        protected override byte[] OnEncode()
        {
            // Always exactly two bytes.
            return TaskId.GetBytes(reverseEndianness: true);
        }



        #endregion
    }
}
