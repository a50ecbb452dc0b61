/*
 * Byte codes 0 to 7: the shared status list plus ExtReadError at 7.
 */
namespace AT.Communication.Protocols.Gprts2Uart3Gth
{
    public enum StatusCodes : byte
    {
        Ok,

        VerifyFailed,

        RangeError,

        CantReadDevice,

        ReadTimeout,

        ChecksumError,

        ReadError,

        ExtReadError
    }
}
