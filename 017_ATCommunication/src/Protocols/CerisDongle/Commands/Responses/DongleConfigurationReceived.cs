namespace AT.Communication.Protocols.CerisDongle.Commands.Responses
{
    /// <summary>
    /// 2.10. WYSŁANO INFORMACJĘ O PRZEKAZANIU
    /// KONFIGURACJI
    /// </summary>
    public class DongleConfigurationReceived : ResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Command Code
        /// </summary>
        public override string Command
        {
            // A four-letter code, picked in Frame when "OK" follows the first two letters.
            get { return "WROK"; }
        }

        #endregion Public Properties
    }
}
