/*
 * Values are explicit, so a cast gives 12, 4 or 0, not the declaration order.
 */
namespace AT.Communication.Protocols.Wmbus.Helpers
{
    public enum AppDataHeaderType
    {
        Long = 12,
        Short = 4,
        NoHeader = 0
    }
}
