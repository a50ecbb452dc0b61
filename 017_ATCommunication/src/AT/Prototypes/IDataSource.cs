/*
 * Byte-oriented connection contract with Open and Close, SendData returning success, BeginRead,
 * and events for received data, sent data and exceptions; it also exposes DTR and RTS line flags
 * and a logger.
 */
namespace AT.Prototypes
{
    using System;

    public interface IDataSource : IDisposable
    {
        IDataLogger DataLogger { get; }

        bool IsOpen { get; }

        int WriteTimeout { get; set; }

        byte[] ReceivedBytes { get; }

        void BeginRead();

        void Open();

        void Close();

        bool SendData(byte[] dataToSend);

        event DataReceivedEventHandler OnDataReceived;

        event DataSentEventHandler OnDataSent;

        event DataSourceExceptionEventHandler OnException;

        bool DtrEnable { get; set; }

        bool RtsEnable { get; set; }
    }
}
