/*
 * Extends Models.Devices.IDevice with byte Hw and Sw values.
 */
using AT.Models.Devices;

namespace AT.Communication.Interfaces
{
    public interface IDevice : Models.Devices.IDevice
    {
        byte Hw { get; }
        byte Sw { get; }
    }
}
