/*
 * Holds PortableDevice entries rebuilt from the Windows Portable Devices manager on each Refresh;
 * one manager instance, created with the collection, serves every refresh.
 */
using PortableDeviceApiLib;

namespace PortableDevices
{
    public class PortableDeviceCollection : System.Collections.ObjectModel.Collection<PortableDevice>
    {
        private readonly PortableDeviceManager _deviceManager;

        public PortableDeviceCollection()
        {
            this._deviceManager = new PortableDeviceManagerClass();
        }

        public void Refresh()
        {
            Clear();
            ((IPortableDeviceManager)_deviceManager).RefreshDeviceList();
            uint count = 1;

            ((IPortableDeviceManager)_deviceManager).GetDevices(null, ref count);

            if (count > 0)
            {
                var devices = new string[count];
                ((IPortableDeviceManager)_deviceManager).GetDevices(devices, ref count);
                foreach (var device in devices)
                    Add(new PortableDevice(device));
            }
        }
    }
}
