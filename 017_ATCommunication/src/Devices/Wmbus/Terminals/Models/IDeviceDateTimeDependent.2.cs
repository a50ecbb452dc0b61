/*
 * Accepts a device date-time provider; UsedImplicitly silences unused-type warnings.
 */
using JetBrains.Annotations;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    [UsedImplicitly]
    public interface IDeviceDateTimeDependent
    {
        void SetDeviceDateTimeProvider(IDateTimeProvider deviceDateTimeProvider);
    }
}
