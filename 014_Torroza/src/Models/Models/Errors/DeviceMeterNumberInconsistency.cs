/*
 * Records, for one radio number, the meter number text expected (ShouldBe) and the text found
 * (Is); all three are fixed at construction.
 */
namespace Torroza.Models.Models.Errors
{
    public class DeviceMeterNumberInconsistency: IDeviceInconsistency
    {
        public uint RadioNumber { get; }
        public string ShouldBe { get; }
        public string Is { get; }

        public DeviceMeterNumberInconsistency(uint radioNumber, string shouldBe, string iss)
        {
            RadioNumber = radioNumber;
            ShouldBe = shouldBe;
            Is = iss;
        }
    }
}
