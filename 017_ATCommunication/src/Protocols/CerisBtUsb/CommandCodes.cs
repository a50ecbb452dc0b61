/*
 * Two-letter command strings, each equal to the same-named constant in CerisDongle CommandCodes,
 * which also has OK-suffixed reply strings; being const, values are copied into calling assemblies
 * at compile time.
 */
namespace AT.Communication.Protocols.CerisBtUsb
{
    public static class CommandCodes
    {
        public const string SendConfigurations = "SK";

        public const string SendEndPointsToRead = "SR";

        public const string HcaConfiguration = "CH";

        public const string MeshConfiguration = "CM";

        public const string RdoAndTimeSynchronization = "SH";

        public const string ClearList = "CL";

        public const string ReadDongleConfiguration = "RD";

        public const string WriteDongleConfiguration = "WR";
    }
}
