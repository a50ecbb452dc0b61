/*
 * A decoded answer: the command code it belongs to and its payload bytes.
 */
namespace AT.Communication.Protocols.BT1.Commands
{
    public interface ICommandAnswer
    {
        CommandCode Code { get; }
        byte[] Data { get; } 
    }
}
