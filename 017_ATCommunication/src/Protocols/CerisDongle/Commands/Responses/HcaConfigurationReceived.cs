/*
 * Marks the dongle's "CHOK" reply, which CerisDongle Frame.GetCommand maps to this type; it
 * declares no payload fields of its own.
 */
namespace AT.Communication.Protocols.CerisDongle.Commands.Responses
{
    public class HcaConfigurationReceived : ResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Command Code
        /// </summary>
        public override string Command
        {
            get { return "CHOK"; }
        }

        #endregion Public Properties
    }
}
