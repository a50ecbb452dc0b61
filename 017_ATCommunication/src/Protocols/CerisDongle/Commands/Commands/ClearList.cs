namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
    /// <summary>
    /// Clear list from slits
    /// </summary>
    public class ClearList : CommandBase
    {
        #region Public Properties

        /// <summary>
        /// Command string
        /// </summary>
        public override string Command
        {
            // Request to clear the slit list; it has no payload fields.
            get { return "CL"; }
        }

        #endregion Public Properties
    }
}
