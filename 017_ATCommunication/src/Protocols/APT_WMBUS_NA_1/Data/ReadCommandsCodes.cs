/*
 * Byte codes each on a distinct bit, but without Flags, so a combined value prints as a number.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum ReadCommandsCodes : byte
    {
        LowCurrentConsumption = 1,

        HighCurrentConsumption = 2,

        Configuration = 128,

        StoredReadings = 64,

        StoredEvents = 32,

        DiagnosticParameters = 16
    }
}
