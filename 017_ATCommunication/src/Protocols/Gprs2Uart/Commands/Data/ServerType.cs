/*
 * BasicServer is 0 and AssistantServer 1 by implicit numbering.
 */
namespace AT.Communication.Protocols.Gprs2Uart.Commands.Data
{
    public enum ServerType : byte
    {
        BasicServer,

        AssistantServer
    }
}
