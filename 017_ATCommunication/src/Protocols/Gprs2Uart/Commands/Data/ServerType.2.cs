/*
 * Selects the server slot: 0 for the basic server, 1 for the assistant server.
 */
namespace AT.Communication.Protocols.Gprs2Uart.Commands.Data
{
    public enum ServerType : byte
    {
        BasicServer = 0x0,
        AssistantServer = 0x01
    }
}
