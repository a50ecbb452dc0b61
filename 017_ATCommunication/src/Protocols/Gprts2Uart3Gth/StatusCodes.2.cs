/*
 * Byte status results 0x00–0x07: the Gprs2Uart set with ExtReadError added at 0x07.
 */
namespace AT.Communication.Protocols.Gprts2Uart3Gth
{
    public enum StatusCodes : byte
    {
        Ok = 0x00,
        VerifyFailed = 0x01,
        RangeError = 0x02,
        CantReadDevice = 0x03,
        ReadTimeout = 0x04,
        ChecksumError = 0x05,
        ReadError = 0x06,
        ExtReadError = 0x07,
    }
}
