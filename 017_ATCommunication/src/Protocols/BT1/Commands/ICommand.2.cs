/*
 * Describes an outgoing command and builds its ICommandAnswer from the raw answer bytes.
 */
using System;

namespace AT.Communication.Protocols.BT1.Commands
{
    public interface ICommand
    {
        CommandCode Code { get; }
        byte[] Data { get; }
        bool RequestAck { get; }
        bool RequestAns { get; }

        ICommandAnswer GetCommandAnswer(Byte[] answerCommandData);
    }
}
