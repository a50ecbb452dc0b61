/*
 * Holds an immutable event type with an optional device path, which together key an event.
 */
using AT.Models.Events;

namespace AT.Events
{
    public class EventTypeDevicePathPair
    {
        public EventTypeDevicePathPair(Types type, string devicePath = null)
        {
            Type = type;
            DevicePath = devicePath;
        }

        public Types Type { get; }

        public string DevicePath { get; }
    }
}
