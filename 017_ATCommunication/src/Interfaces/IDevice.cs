/*
 * Extends the models' IDevice with two bytes, Hw and Sw.
 */
namespace AT.Communication.Interfaces
{
    public interface IDevice : AT.Models.Devices.IDevice
    {
        byte Hw { get; }
        byte Sw { get; }
    }
}
