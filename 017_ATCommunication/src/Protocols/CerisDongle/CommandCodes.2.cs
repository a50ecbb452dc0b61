/*
 * Command strings for the dongle. Requests are two-letter codes, and most acknowledgement strings
 * are the request they confirm with "OK" appended, e.g. "CH" is confirmed by "CHOK".
 */
namespace AT.Communication.Protocols.CerisDongle
{
   public static class CommandCodes
    {
        #region commandssend
         public const string SendConfigurations = "SK";
        public const string SendEndPointsToRead = "SR";
        #endregion

      

        #region listsave
        public const string ListReceived = "SNOK";
        #endregion

        #region HCA/MESH Save
        public const string HcaConfiguration = "CH";
        public const string HcaConfigurationReceived = "CHOK";

        public const string MeshConfiguration = "CM";
        public const string MeshConfigurationReceived = "CMOK";
        #endregion

        public const string RdoAndTimeSynchronization = "SH";
        public const string RdoAndTimeSynchronizationReceived = "SHOK";

        /// <summary>
        /// ClearList has no acknowledgement constant.
        /// </summary>
        public const string ClearList = "CL";

        #region Setups

        public const string ReadDongleConfiguration = "RD";
        public const string WriteDongleConfiguration = "WR";
        /// <summary>
        /// This confirms the write "WR"; the read "RD" has no acknowledgement constant of its own.
        /// </summary>
        public const string DongleConfigurationReceived = "WROK";
        #endregion
    }
}
