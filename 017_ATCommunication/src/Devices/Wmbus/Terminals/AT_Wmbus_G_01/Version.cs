namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01
{
    /// <summary>Device paths of the values and alarms this meter reports.</summary>
    internal static class Version
    {
        public const string Version_1 = "1";
        public const string Version_1_1 = "1.1";
    }
}
