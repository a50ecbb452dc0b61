/*
 * Ok is 0; error codes sit together at 0x20 to 0x23.
 */
namespace AT.Communication.Protocols.BT1
{
    public enum AnswerCodes : int
    {

        Ok = 0x00,

        ErrorSoft = 0x20,

        ErrorDevice = 0x21,

        ErrorDeviceNoResponse = 0x22,

        ErrorNoAccess = 0x23
   }
}
