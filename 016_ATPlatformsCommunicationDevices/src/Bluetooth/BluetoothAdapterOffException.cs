/*
 * Signals that the Bluetooth adapter is switched off, carrying a fixed Polish message.
 */
namespace AT.Platforms.Communication.Devices.Bluetooth
{
    public class BluetoothAdapterOffException : BluetoothDeviceException
    {
        public BluetoothAdapterOffException()
            : base("Adapter Bluetooth nie jest włączony")
        {

        }
    }
}
