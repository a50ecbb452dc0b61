/*
 * Keeps events in insertion order and creates each type and device path pair on first request, so
 * repeated requests return the same Event for updating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Events;

namespace AT.Events
{
    /// <summary>
    /// The events of one read, at most one per event type and device path.
    /// </summary>
    public class EventsCollection : IEnumerable<Event>
    {
        private readonly List<Event> _events = new List<Event>();

        public int Count => _events.Count;

        public Event GetOrCreateAlarm(Types type, string devicePath = null)
        {
            // This is a linear search. String == compares values, and a null path matches only a
            // null path.
            var ev = _events.FirstOrDefault(e => e.Type == type && e.DevicePath == devicePath);
            if (ev == null)
            {
                ev = new Event(type, devicePath);
                _events.Add(ev);
            }
            return ev;
        }

        public Event GetOrCreateAlarm(EventTypeDevicePathPair pair)
        {
            return GetOrCreateAlarm(pair.Type, pair.DevicePath);
        }

        public bool Contains(Types type, string devicePath)
        {
            return _events.Any(e => e.Type == type && e.DevicePath == devicePath);
        }

        public IEnumerator<Event> GetEnumerator() => _events.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
