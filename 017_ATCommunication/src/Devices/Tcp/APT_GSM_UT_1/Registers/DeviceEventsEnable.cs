/*
 * Declares three event enable registers that share one base; they differ only in register number.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class DeviceEventTransmissionEnable : DevicesEventsEnableBase
    {
        public override byte Number => 0x0B;
    }

    public class DeviceEventRegistryEnable : DevicesEventsEnableBase
    {
        public override byte Number => 0x0C;
    }

    public class DeviceEventSmsEnable : DevicesEventsEnableBase
    {
        public override byte Number => 0x36;
    }
}
