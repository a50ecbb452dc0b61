/*
 * Command strings paired with acknowledgements; most replies are the command plus OK, e.g. CH and
 * CHOK.
 */
namespace AT.Communication.Protocols.CerisDongle
{
    public static class CommandCodes
    {
        public const string SendConfigurations = "SK";

        public const string SendEndPointsToRead = "SR";

        /// <summary>
        /// SNOK is not a command plus OK, since neither SK nor SR yields it that way.
        /// </summary>
        public const string ListReceived = "SNOK";

        public const string HcaConfiguration = "CH";

        public const string HcaConfigurationReceived = "CHOK";

        public const string MeshConfiguration = "CM";

        public const string MeshConfigurationReceived = "CMOK";

        public const string RdoAndTimeSynchronization = "SH";

        public const string RdoAndTimeSynchronizationReceived = "SHOK";

        public const string ClearList = "CL";

        public const string ReadDongleConfiguration = "RD";

        public const string WriteDongleConfiguration = "WR";

        /// <summary>
        /// WROK pairs with WriteDongleConfiguration; ReadDongleConfiguration and ClearList have no
        /// OK constant here.
        /// </summary>
        public const string DongleConfigurationReceived = "WROK";
    }
}
