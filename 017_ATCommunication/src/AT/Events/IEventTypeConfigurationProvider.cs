/*
 * Internal lookup returning the event type and device path pair for a Types key.
 */
using AT.Models.Events;

namespace AT.Events
{
    internal interface IEventTypeConfigurationProvider
    {
        EventTypeDevicePathPair EventConfiguration(Types key);
    }
}
