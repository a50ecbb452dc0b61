/*
 * Abstract record of a Bluetooth device: a display name, an enabled flag and the platform's native
 * device object, held untyped.
 */
namespace AT.Platforms.Communication.Devices.Bluetooth
{
    public abstract class BtDeviceInfoBase
    {
        protected BtDeviceInfoBase()
        {

        }
        public object Device
        {
            get;
            set;
        }
        public string Name
        {
            get; set;
        }

        public bool IsEnabled
        {
            get;set;
        }
    }
}
