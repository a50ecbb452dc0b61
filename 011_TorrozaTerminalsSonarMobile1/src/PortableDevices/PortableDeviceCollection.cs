using System.Collections.ObjectModel;
using PortableDeviceApiLib;

namespace Torroza.Terminals.SonarMobile1.PortableDevices
{
    /// <summary>
    /// Lists WPD devices connected to the computer. Contents change only when Refresh is called.
    /// </summary>
    public class PortableDeviceCollection : Collection<PortableDevice>
    {
        readonly PortableDeviceManager _deviceManager;

        public PortableDeviceCollection()
        {
            _deviceManager = new PortableDeviceManager();
        }

        /// <summary>
        /// Refresh list of connected devices
        /// </summary>
        public void Refresh()
        {
            // Clearing first drops devices that were unplugged since the last refresh.
            Clear();

            // First, only get the count of the connected devices.
            // NOTE: If there are no WPD devices connected to the machine, this method
            // will return immediately with a count value of 0.
            _deviceManager.RefreshDeviceList();
            // The starting value is overwritten. Passing a null array makes GetDevices write the
            // device count into count.
            uint count = 1;

            _deviceManager.GetDevices(null, ref count);

            // Retrieve the device ids
            if (count > 0)
            {
                // The array is sized from the first call, and the second call fills it with device
                // ids.
                string[] deviceIdArray = new string[count];

                // retrieve the device ids
                _deviceManager.GetDevices(deviceIdArray, ref count);

                foreach (string deviceId in deviceIdArray)
                {
                    //Add device to list
                    Add(new PortableDevice(deviceId));
                }
            }
        }
    }
}
