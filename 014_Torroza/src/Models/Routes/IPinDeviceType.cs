/*
 * Pairs a device type with a PIN held as raw bytes, both read-only.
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
