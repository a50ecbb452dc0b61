/*
 * Status results 0–6. Ok is 0, so a default-initialised StatusCodes reads as Ok.
 */
namespace AT.Communication.Protocols.AptN169Kr1
{
    public enum StatusCodes
    {
        Ok =0,
        VerifyFailed = 1,
        RangeError =2,
        CantReadDevice = 3,
        ReadTimeout = 4,
        ChecksumError =5,
        ReadError = 6
    }
}
