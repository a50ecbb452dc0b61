/*
 * Task contract: GetCommandFrame turns data into frame bytes; Run returns a byte array.
 */
using System;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public interface ICommandTask
    {
        Object MyTag { get; }

        byte[] DataToWrite { get; }

        byte[] CommandFrame { get; }

        byte[] Run();

        byte[] GetCommandFrame(byte[] dataToWrite);
    }
}
