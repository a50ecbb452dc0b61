/*
 * APT_VERTI_2 status codes; Ok is 0, and 0x01 and 0x03 have no member.
 */
namespace AT.Communication.Protocols.APT_VERTI_2
{
    public enum StatusCodes
    {
        Ok = 0x00,
        InvalidValue = 0x02,
        Timeout = 0x04,
        ChecksumError = 0x05,
        ReadError = 0x06,
        ExtReadError = 0x07,
        BadUrl = 0x08,
        Exception = 0x09,
        InvalidRegister = 0x0A
    }
}
