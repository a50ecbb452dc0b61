/*
 * Implicit status codes from Ok = 0 to ReadError = 6; default is Ok.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06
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
