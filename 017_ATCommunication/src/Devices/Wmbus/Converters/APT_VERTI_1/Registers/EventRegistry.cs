/*
 * Decodes and encodes the read-only register number 19 as an array of fixed 28-byte event records
 * laid end to end. Each record holds a source word, an event code word, three Unix timestamps, an
 * event count word and a 10-byte value. The register length is not fixed: it follows the current
 * Value, and ValidateOnEncode keeps that length within one byte.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

using Strs = AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents event registry (R 19 m).
    /// </summary>
    public class EventRegistry : Register<Strs.Event[]>
    {
        /// <summary>
        /// Size of one record: 2+2+4+4+4+2+10 = 28 bytes.
        /// </summary>
        private const byte EventLength = 28;

        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly => true;

        /// <summary>
        /// <see cref="IRegister.Length"/>.
        /// </summary>
        public override byte Length
        {
            // Length is computed from Value. Three events give 84, and a null Value gives 0.
            // Because the result is cast to a byte, encode limits the array to 9 events (252
            // bytes).
            get { return (byte)((Value?.Length ?? 0) * EventLength); }
            set { }
        }

        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 19; }
        }
        /// <summary>
        /// <see cref="Register{T}.OnDecode(byte[])"/>.
        /// </summary>
        protected override Strs.Event[] OnDecode(byte[] data)
        {
            // Only whole records are decoded. For example, 60 bytes give 2 events and the trailing
            // 4 bytes are skipped, because the loop runs only while a full record still fits.
            var events = new Strs.Event[data.Length/EventLength];
            for (int i = 0; i+EventLength-1 < data.Length; i+= EventLength)
            {
                events[i/EventLength] = new Strs.Event(BitConverterExtension.ToUInt16(data, i, true),
                    (Enums.Events)BitConverterExtension.ToUInt16(data, i + 2, true),
                    BitConverterExtension.ToUInt32(data, i + 4, true).UnixTimestampToDateTime(),
                    BitConverterExtension.ToUInt32(data, i + 8, true).UnixTimestampToDateTime(),
                    BitConverterExtension.ToUInt32(data, i + 12, true).UnixTimestampToDateTime(),
                    BitConverterExtension.ToUInt16(data, i + 16, true), data.GetSubArray(i + 18, 10));
            }

            return events;
        }

        /// <summary>
        /// <see cref="Register{T}.OnEncode(T)"/>.
        /// </summary>
        protected override byte[] OnEncode(Strs.Event[] value)
        {
            // A null array encodes to an empty array rather than throwing.
            if (value == null)
                return ArrayExtension.Empty;

            // The buffer size is taken from Length, which is computed from Value.
            var bytes = new byte[Length];
            for (int i = 0; i+EventLength-1 < bytes.Length; i+=EventLength)
            {
                var evnt = value[i / EventLength];
                BitConverterExtension.GetBytes(evnt.Source, true, bytes, i);
                BitConverterExtension.GetBytes((ushort) evnt.EventCode, true, bytes, i+2);
                BitConverterExtension.GetBytes(evnt.FirstOccurrence.DateTimeToUnixTimestamp(), true, bytes, i + 4);
                BitConverterExtension.GetBytes(evnt.LastOccurrence.DateTimeToUnixTimestamp(), true, bytes, i + 8);
                BitConverterExtension.GetBytes(evnt.LastOccurrenceEnd.DateTimeToUnixTimestamp(), true, bytes, i + 12);
                BitConverterExtension.GetBytes(evnt.EventCount, true, bytes, i + 16);
                // Event values shorter than 10 bytes leave the rest of the field zero. Longer ones
                // are cut to 10, and a null value leaves all 10 bytes zero.
                if (evnt.EventValue != null)
                    Array.Copy(evnt.EventValue, 0, bytes, i+18, evnt.EventValue.Length < 10 ? evnt.EventValue.Length : 10);
            }

            return bytes;
        }

        /// <summary>
        /// <see cref="Register{T}.ValidateOnEncode(T)"/>.
        /// </summary>
        protected override void ValidateOnEncode(Strs.Event[] value)
        {
            // Ten events need 280 bytes, which is over 255, so they throw; nine events (252 bytes)
            // pass.
            if (value != null && value.Length*EventLength > byte.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(value));
        }
    }
}
