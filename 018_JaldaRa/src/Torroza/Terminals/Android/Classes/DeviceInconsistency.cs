/*
 * Immutable record of a device whose type differs from the expected one, holding its radio number,
 * the expected type (ShouldBe) and the actual type (Is).
 */
using AT.Models.Devices;
using Torroza.Models.Models.Errors;

namespace Torroza.Terminals.Android.Classes
{
    internal class DeviceInconsistency : IDeviceInconsistency
    {
        public uint RadioNumber { get; }
        public AT.Models.Devices.Types ShouldBe { get; }
        public AT.Models.Devices.Types Is { get; }

        public DeviceInconsistency(uint radioNumber, AT.Models.Devices.Types shouldBe, AT.Models.Devices.Types iss)
        {
            RadioNumber = radioNumber;
            ShouldBe = shouldBe;
            Is = iss;
        }
    }
}
