/*
 * Disposable socket contract: it connects by host and service name with an
 * encryption-authentication flag, then exposes a settable OutputStream.
 */
using System;
using System.Threading.Tasks;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
    public interface IStreamSocket : IDisposable
    {
        Task ConnectAsync(string connectionHostName, string connectionServiceName,
            bool bluetoothEncryptionAllowNullAuthentication);

        IOutputStream OutputStream { get; set; }
    }

}
