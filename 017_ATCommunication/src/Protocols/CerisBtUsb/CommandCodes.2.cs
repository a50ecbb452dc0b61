/*
 * Two-letter command strings grouped into send, HCA/MESH save, synchronisation, list and setup
 * commands. The values match the dongle CommandCodes class, but no acknowledgement strings are
 * defined here.
 */
namespace AT.Communication.Protocols.CerisBtUsb
{
   public static class CommandCodes
    {
        #region commandssend
        public const string SendConfigurations = "SK";
        public const string SendEndPointsToRead = "SR";
        #endregion

        #region HCA/MESH Save
        public const string HcaConfiguration = "CH";
        public const string MeshConfiguration = "CM";
        #endregion

        public const string RdoAndTimeSynchronization = "SH";
        public const string ClearList = "CL";

        #region Setups

        public const string ReadDongleConfiguration = "RD";
        public const string WriteDongleConfiguration = "WR";

        #endregion
    }
}
