/*
 * Two-valued byte selector: High is 0 and Low is 1.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public enum CurrentConsumption : byte
    {
        High = 0,
        Low = 1
    }
}
