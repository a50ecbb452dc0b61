using System;


using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{

    /// <summary>
    /// Trida pro prikaz TaskListRemove.
    /// </summary>
    public class TaskListRemove : CommandBase
    {
        #region Public properties

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.TaskListRemove;

        /// <summary>
        /// Get: Id smazane ulohy.
        /// </summary>
        public ushort TaskId { get; private set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public TaskListRemove()
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public TaskListRemove(byte[] encodedData) : base(encodedData)
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="taskId">ID smazane ulohy.</param>
        public TaskListRemove(ushort taskId)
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
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // The task ID takes two bytes. Any further bytes are ignored.
            if (encodedData.Length < 2) throw new ArgumentOutOfRangeException(nameof(encodedData));

            // The byte order here must match OnEncode, which also uses reverseEndianness, so the
            // ID round-trips.
            TaskId = encodedData.ToUInt16(0, reverseEndianness: true);
        }



        /// <summary>
        /// Encodes command.
        /// </summary>
        /// <returns>Encoded data.</returns>
        protected override byte[] OnEncode()
        {
            // Always exactly two bytes. The byte order matches the one OnDecode expects.
            return TaskId.GetBytes(reverseEndianness: true);
        }



        #endregion
    }
}
