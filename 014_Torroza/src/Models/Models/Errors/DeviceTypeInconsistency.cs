/*
 * Records, for one radio number, the device type expected (ShouldBe) and the device type found
 * (Is); all three are fixed at construction.
 */
using AT.Models.Devices;

namespace Torroza.Models.Models.Errors
{
    public class DeviceTypeInconsistency : IDeviceInconsistency
    {
        public uint RadioNumber { get; }
        public Types ShouldBe { get; }
        public Types Is { get; }

        public DeviceTypeInconsistency(uint radioNumber, Types shouldBe, Types iss)
        {
            RadioNumber = radioNumber;
            ShouldBe = shouldBe;
            Is = iss;
        }
    }
}
