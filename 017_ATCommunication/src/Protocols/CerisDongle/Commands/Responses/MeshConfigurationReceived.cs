/*
 * Marks the dongle's "CMOK" reply, which CerisDongle Frame.GetCommand maps to this type; only the
 * command text is defined here.
 */
namespace AT.Communication.Protocols.CerisDongle.Commands.Responses
{
    public class MeshConfigurationReceived : ResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Command Code
        /// </summary>
        public override string Command
        {
            get { return "CMOK"; }
        }

        #endregion Public Properties
    }
}
