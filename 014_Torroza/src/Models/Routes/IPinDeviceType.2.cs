/*
 * Pairs a device type with its PIN bytes.
 */
using AT.Models.Devices;

namespace Torroza.Models.Routes
{
    public interface IPinDeviceType
    {
        Types Type { get; }
        byte[] Pin { get; }
    }
}
