/*
 * Lets an object be given the provider of the device date and time.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public interface IDeviceDateTimeDependent
    {
        void SetDeviceDateTimeProvider(IDateTimeProvider deviceDateTimeProvider);
    }
}
