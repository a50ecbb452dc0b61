/*
 * Keeps a 16-bit event mask and its list of mapped event types in step. Decode reads the mask from
 * bytes 0-1 and maps each EventCodes value it yields through the caller's function. Encode maps
 * the list back, rebuilds the mask and writes it as two bytes, passing the same true flag used for
 * reading.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class ApaEvents
    {
        public ushort Stored { get; private set; }
        public IList<Types> StoredList;

        public ApaEvents()
        {
            this.StoredList = new List<Types>();
        }

        internal void Decode(byte[] encodedData, Func<EventCodes, Types> map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }

            this.Stored = encodedData.ToUInt16(0, true);
            this.StoredList = EnumExtensionT<EventCodes>.GetValues(this.Stored).Select(map).ToList();
        }

        internal byte[] Encode(Func<Types, EventCodes> map)
        {
            // Stored is overwritten from StoredList, so edits to the list are what Encode writes.
            this.Stored = EnumExtensionT<EventCodes>.ToUInt16(this.StoredList.Select(map));
            var buffer = new byte[2];
            BitConverterExtension.GetBytes(this.Stored, true, buffer, 0);
            return buffer;
        }

        public bool IsEventSet(Types @event)
        {
            return this.StoredList.Contains(@event);
        }

        public override string ToString()
        {
            return string.Format("stored: [{0}: {1}]", Convert.ToString(this.Stored, 2).PadLeft(16, '0'), StoredList.ToString(t => t.ToString()));
        }
    }
}
