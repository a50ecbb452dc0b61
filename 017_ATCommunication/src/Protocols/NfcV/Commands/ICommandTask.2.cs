/*
 * NFC-V command task: it holds the data to write, builds a command frame from that data, and Run
 * returns bytes.
 */
using System;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public interface ICommandTask
    {
        Object MyTag { get; }
        Byte[] DataToWrite { get; }
        Byte[] CommandFrame { get; }

        Byte[] Run();
        Byte[] GetCommandFrame(Byte[] dataToWrite);
    }
}
