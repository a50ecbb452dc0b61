namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{

    /// <summary>
    /// Trida pro prikaz TaskListClear.
    /// </summary>
    public class TaskListClear : CommandBase
    {
        #region Public properties

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.TaskListClear;

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public TaskListClear()
        {
            // The command has no parameters, so it is encoded as soon as it is constructed.
            Encode();
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public TaskListClear(byte[] encodedData) : base(encodedData)
        {
        }

        #endregion
    }
}
