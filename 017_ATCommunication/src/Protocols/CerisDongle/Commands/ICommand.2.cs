/*
 * Outgoing command contract: a command string plus its payload bytes before encryption.
 */
using AT.Communication.Protocols.CerisDongle.Data;
using AT.Communication.Protocols.Frames;
using System;

namespace AT.Communication.Protocols.CerisDongle.Commands
{
    public interface ICommand
    {
        String Command { get;}
        Byte[] DataWithoutEncryption { get; }

    }
}
