using System.Collections.Generic;
using System.Linq;
using AT.Models.Events;

namespace AT.Events
{
    /// <summary>
    /// Device event codes with the event type and device path each one is reported as.
    /// </summary>
    public class EventsTypesCollection<T> : Dictionary<T, EventTypeDevicePathPair>
    {
        public EventTypeDevicePathPair this[Types type] => Values.First(p => p.Type == type);

        public IEnumerable<Types> EventsTypes => Values.Select(p => p.Type).Distinct();
    }
}
