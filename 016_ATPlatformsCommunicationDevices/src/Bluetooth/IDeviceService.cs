using System.Threading.Tasks;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
    /// <summary>
    /// Device service inteface.
    /// </summary>
    public interface  IDeviceService
    {

        /// <summary>
        /// Load from a device.
        /// </summary>
        /// <param name="device">The device.</param>
        Task FromDeviceAsync(object device);

        /// <summary>
        /// Settable host and service names matching the two strings that IStreamSocket.ConnectAsync
        /// takes.
        /// </summary>
        string ConnectionHostName { get; set; }

        string ConnectionServiceName { get; set; }

    }
}
