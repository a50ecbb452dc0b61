using System;
using System.Collections.Generic;
using System.Linq;

using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;

using BitConverter = Apt.Utils.Conversion.BitConverterExtension;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Class helps to encode status data and check it.
    /// </summary>
    public class ApaEvents
    {
        /// <summary>
        /// Bit mask of all stored events.
        /// </summary>
        public ushort Stored { get; private set; }

        /// <summary>
        /// A list of all stored events.
        /// </summary>
        public IList<Types> StoredList;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApaEvents"/> class.
        /// </summary>
        public ApaEvents()
        {
            // StoredList starts empty, so IsEventSet returns false and Encode works before any
            // Decode.
            StoredList = new List<Types>();
        }

        /// <summary>
        /// Decodes data.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        /// <param name="map">Function converting an event code to an event type.</param>
        internal void Decode(byte[] encodedData, Func<EventCodes, Types> map)
        {
            // The map is checked first, so a null map throws before Stored or StoredList change.
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }

            // Only the first two bytes are read. The third argument fixes the byte order and must
            // match the one Encode passes to GetBytes.
            Stored = BitConverter.ToUInt16(encodedData, 0, true);
            // Each set bit becomes an EventCodes value, which is mapped to a Types value. The list
            // is replaced, not merged.
            StoredList = EnumExtensionT<EventCodes>.GetValues(Stored)
                .Select(map)
                .ToList();
        }

        /// <summary>
        /// Encodes data to bytes.
        /// </summary>
        /// <param name="map">Function converting an event type to an event code.</param>
        /// <returns>An array of ecoded flags.</returns>
        internal byte[] Encode(Func<Types, EventCodes> map)
        {
            // Encode recomputes Stored from StoredList, so the list is what counts. Edits to the
            // list show in Stored only after Encode runs.
            Stored = EnumExtensionT<EventCodes>.ToUInt16(StoredList
                .Select(map));
            // The output is always two bytes, whatever the number of events.
            var data = new byte[2];
            BitConverter.GetBytes(Stored, true, data, 0);

            return data;
        }

        /// <summary>
        /// Determines whether specified event was occured.
        /// </summary>
        /// <param name="event">The event.</param>
        /// <returns><c>true</c> if the specified event was occured; otherwise, <c>false</c>.</returns>
        public bool IsEventSet(Types @event)
        {
            return StoredList.Contains(@event);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The mask is printed as 16 binary digits. For example, Stored 5 prints as
            // 0000000000000101.
            return string.Format("stored: [{0}: {1}]",
                Convert.ToString(Stored, 2).PadLeft(16, '0'),
                StoredList.ToString(t => t.ToString()));
        }
    }
}
