/*
 * Same members and values as AT_WMBUS_06 StatusCodes: Ok = 0 through ReadError = 6.
 */
namespace AT.Communication.Protocols.AptN169Kr1
{
    public enum StatusCodes : int
    {
        Ok,

        VerifyFailed,

        RangeError,

        CantReadDevice,

        ReadTimeout,

        ChecksumError,

        ReadError
    }
}
