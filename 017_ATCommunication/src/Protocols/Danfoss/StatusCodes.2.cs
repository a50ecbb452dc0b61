/*
 * Status codes. The error conditions use high-nibble values 0x10–0x40, and CommunicationError is
 * 0xF0.
 */
namespace AT.Communication.Protocols.Danfoss
{
    public enum StatusCodes
    {
        CommunicationError = 0xF0,
        UnknownValue = 0x00,
        AnswerFromRequest = 0x02,
        InvalidDate = 0x10,
        NonExistingCircuit = 0x20,
        NonExistingMode = 0x30,
        NonExistingPort = 0x40
    }
}
