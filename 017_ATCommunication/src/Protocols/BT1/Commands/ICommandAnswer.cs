/*
 * Reply holding the CommandCode it belongs to and a byte array.
 */
namespace AT.Communication.Protocols.BT1.Commands
{
    public interface ICommandAnswer
    {
        CommandCode Code { get; }

        byte[] Data { get; }
    }
}
