/*
 * Common shape of device mismatches, which identify the device only by radio number.
 */
using AT.Models.Devices;

namespace Torroza.Models.Models.Errors
{
    public interface IDeviceInconsistency
    {
        uint RadioNumber { get; }
    }
}
