/*
 * Only 0x00 and 0x07 are named; any other value matches no member.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06_1
{
    public enum StatusCodes : int
    {
        StatusOk = 0x00,

        StatusError = 0x07
    }
}
