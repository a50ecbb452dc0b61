/*
 * Block data source for an NFC-V tag, exposing its tag object and ID, raw commands with a retry
 * count, framed requests, BreakAllTasks and transaction-completed events.
 */
using System;
using AT.Communication.Devices.NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV;

namespace AT.Prototypes
{
    public interface INfcVDataSource : IBlockDataSource
    {
        object NfcTag { get; set; }

        byte[] TagId { get; }

        void GetValidDataDevice();

        byte[] RunCommand(byte[] data, int retry);

        void BreakAllTasks();

        void RunRequest(NfcVFrame nfcVFrame);

        event EventHandler<TransactionCompletedArgsNfcV> TransactionCompleted;
    }
}
