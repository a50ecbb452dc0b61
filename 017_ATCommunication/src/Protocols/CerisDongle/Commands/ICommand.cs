/*
 * Command contract exposing a command string and payload bytes before encryption.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Protocols.CerisDongle.Commands
{
    public interface ICommand
    {
        string Command { get; }

        byte[] DataWithoutEncryption { get; }
    }
}
