/*
 * Holds a device's stored and active event bitmaps and converts them between a three-byte wire
 * form and lists of shared event types. Decode reads the stored 16-bit map from bytes 0 and 1 and
 * the active 8-bit map from byte 2. It then expands each map through a caller-supplied mapping
 * from the device's flag enum T to event types. Encode runs the reverse: it maps the lists back to
 * T, packs them into the two bitmaps and writes the same three-byte layout. Both methods rebuild
 * AllList, which is what IsStoredOrCurrentEventSet consults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public class DeviceEventsStoredAndCurrent
    {
        public byte Current { get; internal set; }                               // value from Register.LastChange.ActiveEventsBitMap (offset = EncodedData[2])
        public ushort Stored { get; internal set; }                              // value from Register.LastChange.StoredEventsBitMap (offset = EncodedData[0], EncodedData[1])
        public IList<AT.Models.Events.Types> CurrentList;                        // list of events decoded from Current property
        public IList<AT.Models.Events.Types> StoredList;                         // list of events decoded from Stored property
        public IList<AT.Models.Events.Types> AllList { get; private set; }       // merged lists - Union(CurrentList, StoredList)

        public DeviceEventsStoredAndCurrent()
        {
            CurrentList = new List<AT.Models.Events.Types>();
            StoredList = new List<AT.Models.Events.Types>();
            AllList = new List<AT.Models.Events.Types>();
        }

        internal void Decode<T>(byte[] encodedData, Func<T, AT.Models.Events.Types> map) where T : struct
        {
            if (map == null)
                throw new ArgumentNullException(nameof(map));

            // The array needs at least three bytes, because byte 2 is read next, so a shorter
            // array fails there at the latest.
            Stored = encodedData.ToUInt16(0, true);
            Current = encodedData[2];

            StoredList = EnumExtensionT<T>.GetValues(Stored).Select(map).ToList();
            CurrentList = EnumExtensionT<T>.GetValues(Current).Select(map).ToList();

            // Current fills only the low eight bits, so OR-ing gives the combined bit set: Stored
            // 0x0005 with Current 0x03 gives 0x0007, which yields one AllList entry per set bit.
            var merged = (ushort)(Stored | Current);
            AllList = EnumExtensionT<T>.GetValues(merged).Select(map).ToList();
        }

        internal byte[] Encode<T>(Func<AT.Models.Events.Types, T> map) where T : struct
        {
            if (map == null)
                throw new ArgumentNullException(nameof(map));

            // Here the lists are the source, and Stored and Current are overwritten from them
            // before the bytes are written.
            var storedList = StoredList.Select(map).ToList();
            var currentList = CurrentList.Select(map).ToList();

            Stored = EnumExtensionT<T>.ToUInt16(storedList);
            Current = EnumExtensionT<T>.ToByte(currentList);

            var encodedData = new byte[3];
            Stored.GetBytes(true, encodedData, 0);
            encodedData[2] = Current;

            var unsuportedAll = new HashSet<AT.Models.Events.Types>(StoredList);

            foreach (var evnt in CurrentList)
                unsuportedAll.Add(evnt);

            AllList = unsuportedAll.ToList();

            return encodedData;
        }

        public bool IsStoredEventSet(AT.Models.Events.Types @event)
        {
            return StoredList.Contains(@event);
        }

        public bool IsCurrentEventSet(AT.Models.Events.Types @event)
        {
            return CurrentList.Contains(@event);
        }

        public bool IsStoredOrCurrentEventSet(AT.Models.Events.Types @event)
        {
            return AllList.Contains(@event);
        }
    }
}
