/*
 * Holds one decoded event record: its source, code, three occurrence times, count and up to 10 raw
 * value bytes. The scalar setters are private, and the value bytes are handed out only as copies.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using System;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    public struct Event
    {
        /// <summary>
        /// The constructor keeps the caller's array reference as given, so changes the caller makes
        /// to that array afterwards still show up here.
        /// </summary>
        private readonly byte[] _eventValue;

        public Event(ushort source, Enums.Events eventCode, DateTime firstOccurrence, DateTime lastOccurrence, DateTime lastOccurrenceEnd, ushort eventCount, byte[] eventValue)
        {
            Source = source;
            EventCode = eventCode;
            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
            LastOccurrenceEnd = lastOccurrenceEnd;
            EventCount = eventCount;
            _eventValue = eventValue;
        }

        public UInt16 Source { get; private set; }
        public Enums.Events EventCode { get; private set; }
        public DateTime FirstOccurrence { get; private set; }
        public DateTime LastOccurrence { get; private set; }
        public DateTime LastOccurrenceEnd { get; private set; }
        public UInt16 EventCount { get; private set; }
        /// <summary>
        /// Null stays null. Every read allocates a new array, so changing the returned array never
        /// alters the event.
        /// </summary>
        public byte[] EventValue => _eventValue?.ToArray();
    }
}
