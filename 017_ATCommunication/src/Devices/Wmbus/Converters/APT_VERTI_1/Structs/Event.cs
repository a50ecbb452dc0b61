using System;
using System.Linq;

using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents event. 
    /// </summary>
    public struct Event
    {
        /// <summary>
        /// Set by the constructor only; an Event made by default(Event) leaves it null.
        /// </summary>
        private readonly byte[] _eventValue;

        /// <summary>
        /// Initializes new instance of the <see cref="Event"/>.
        /// </summary>
        public Event(ushort source, Events eventCode, DateTime firstOccurrence, DateTime lastOccurrence, 
            DateTime lastOccurrenceEnd, ushort eventCount, byte[] eventValue)
        {
            Source = source;
            EventCode = eventCode;
            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
            LastOccurrenceEnd = lastOccurrenceEnd;
            EventCount = eventCount;
            // The array is stored as passed. Only the getter hands out copies.
            _eventValue = eventValue;
        }
        /// <summary>
        /// Defines source.
        /// </summary>
        public ushort Source { get; }

        /// <summary>
        /// Defines code of event.
        /// </summary>
        public Events EventCode { get; }

        /// <summary>
        /// Defines first occurrence date.
        /// </summary>
        public DateTime FirstOccurrence { get; }

        /// <summary>
        /// Defines last occurrence date.
        /// </summary>
        public DateTime LastOccurrence { get; }

        /// <summary>
        /// Defines last occurrence end  date.
        /// </summary>
        public DateTime LastOccurrenceEnd { get; }

        /// <summary>
        /// Defines count.
        /// </summary>
        public ushort EventCount { get; }

        /// <summary>
        /// Defines event value.
        /// </summary>
        public byte[] EventValue
        {
            get
            {
                // Returns a fresh copy on each read, so changing the result never alters the
                // stored bytes. A null value stays null.
                return _eventValue?.ToArray();
            }
        }
    }
}
