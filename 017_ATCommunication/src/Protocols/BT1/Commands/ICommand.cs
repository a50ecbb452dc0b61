/*
 * Outgoing command contract; GetCommandAnswer turns raw reply bytes into the matching
 * ICommandAnswer.
 */
namespace AT.Communication.Protocols.BT1.Commands
{
    public interface ICommand
    {
        CommandCode Code { get; }

        byte[] Data { get; }

        bool RequestAck { get; }

        bool RequestAns { get; }

        ICommandAnswer GetCommandAnswer(byte[] answerCommandData);
    }
}
