/*
 * Ok is 0, and the error answers take the values 32–35.
 */
namespace AT.Communication.Protocols.BT1
{
    public enum AnswerCodes
    {
        Ok = 0,
        ErrorSoft = 32,
        ErrorDevice = 33,
        ErrorDeviceNoResponse = 34,
        ErrorNoAccess = 35
    }
}
