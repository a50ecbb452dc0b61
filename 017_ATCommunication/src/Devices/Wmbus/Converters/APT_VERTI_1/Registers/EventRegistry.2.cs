/*
 * Maps the read-only register 19 to an array of event records, each 28 bytes on the wire. Each
 * record holds a source word at 0, an event code word at 2, three 32-bit Unix timestamps at 4, 8
 * and 12, a count word at 16 and 10 value bytes at 18. The register length is not fixed: it
 * follows the number of events in the current Value. Encoding sizes its buffer from that length.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using AT.Communication.Registers;
using AT.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class EventRegistry : Register<Structs.Event[]>
    {
        #region Constants

        /// <summary>
        /// Size of one record; decoding and encoding both walk their buffers in strides of this
        /// size.
        /// </summary>
        const byte EventLength = 28;

        #endregion

        #region Properties - Overrides

        public sealed override byte Length
        {
            set { }
            // Three stored events give 3 × 28 = 84; with no Value the length is 0.
            get { return (byte)((byte)(Value?.Length ?? 0) * EventLength); }
        }
        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 19; }
        }

        #endregion

        #region Methods

        protected override Structs.Event[] OnDecode(byte[] data)
        {
            // Integer division drops a partial trailing record: 60 bytes give 2 events, and the
            // last 4 bytes are ignored.
            var numOfEvents = data.Length / EventLength;
            var events = new Structs.Event[numOfEvents];

            // A record is read only when all 28 of its bytes lie inside data, so the loop runs
            // numOfEvents times.
            for (int i = 0; (i + EventLength - 1) < data.Length; i += EventLength)
            {
                
                // i is always a multiple of 28, so i / EventLength is the record index.
                events[i / EventLength] = new Structs.Event(
                    data.ToUInt16(i, true),
                    (Enums.Events)data.ToUInt16(i + 2, true),
                    data.ToUInt32(i + 4, true).UnixTimestampToDateTime(),
                    data.ToUInt32(i + 8, true).UnixTimestampToDateTime(),
                    data.ToUInt32(i + 12, true).UnixTimestampToDateTime(),
                    data.ToUInt16(i + 16, true),
                    data.GetSubArray(i + 18, 10));
            }
            return events;
        }

        protected override byte[] OnEncode(Structs.Event[] value)
        {
            if (value == null)
            {
                // A null array encodes to an empty byte array instead of throwing.
                return ArrayExtension.Empty;
            }
            var buffer = new byte[Length];
            // The iteration count comes from Length, and each pass reads value[i / 28].
            for (int i = 0; (i + EventLength - 1) < buffer.Length; i += EventLength)
            {
                var entry = value[i / EventLength];
                entry.Source.GetBytes(true, buffer, i);
                ((ushort)entry.EventCode).GetBytes(true, buffer, i + 2);
                entry.FirstOccurrence.DateTimeToUnixTimestamp().GetBytes(true, buffer, i + 4);
                entry.LastOccurrence.DateTimeToUnixTimestamp().GetBytes(true, buffer, i + 8);
                entry.LastOccurrenceEnd.DateTimeToUnixTimestamp().GetBytes(true, buffer, i + 12);
                entry.EventCount.GetBytes(true, buffer, i + 16);
                if (entry.EventValue != null)
                {
                    // At most 10 value bytes are copied; a shorter value leaves the rest of its
                    // 10-byte field zero.
                    Array.Copy(entry.EventValue, 0, buffer, i + 18, entry.EventValue.Length < 10 ? entry.EventValue.Length : 10);
                }
            }
            return buffer;
        }

        protected override void ValidateOnEncode(Structs.Event[] value)
        {
            // The length must fit in a byte: 9 records (252 bytes) pass, while 10 records (280
            // bytes) throw.
            if (value != null && value.Length * 28 > 255) { throw new ArgumentOutOfRangeException(nameof(value)); }
        }

        #endregion

    }
}
