/*
 * Status results numbered 0–6. Ok is 0, which is also the enum's default value.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06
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
