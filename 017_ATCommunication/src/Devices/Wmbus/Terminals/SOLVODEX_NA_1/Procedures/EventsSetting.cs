/*
 * Chooses whether events are kept, cleared with details, or flags only.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public enum EventsSetting
    {
        None,
        DeleteEventFlagsAndDetails,
        DeleteEventFlags
    }
}
