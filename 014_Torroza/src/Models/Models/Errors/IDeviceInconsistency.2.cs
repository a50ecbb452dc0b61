/*
 * Describes a radio number whose expected device type differs from its actual type.
 */
using AT.Models.Devices;

namespace Torroza.Models.Models.Errors
{
    public interface IDeviceInconsistency
    {
        uint RadioNumber { get; }
        Types ShouldBe { get; }
        Types Is { get;}
    }
}
