/*
 * Mode byte: High 0x00, Low 0x01, differing from the ReadCommandsCodes values.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public enum CurrentConsumption : byte
    {
        High = 0x00,
        Low = 0x01
    }
}
