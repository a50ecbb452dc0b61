/*
 * Shared base for registers that hold four groups of event flags in 8 bytes. Each group is one
 * 16-bit word. Decoding turns each word into the set of Events members whose bits are present.
 * Encoding ORs the members of each set back into a word. Subclasses supply the register number
 * and, where they differ, the read-only flag.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Registers;
using AT.Conversion;
using AT.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public abstract class RegisterEvents : Register<HashSet<Events>[]>
    {
        #region Properties - Overrides

        public override byte Length
        {
            set { }
            get { return 8; }
        }
        public override bool IsReadOnly
        {
            get { return true; }
        }

        #endregion

        #region Methods

        protected override HashSet<Events>[] OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // One set per word: index 0 covers bytes 0–1 and index 3 covers bytes 6–7; any bytes
            // after 8 are ignored.
            var events = new HashSet<Events>[4];

            for (var byteIndex = 0; byteIndex < 4; byteIndex++)
            {
                events[byteIndex] = new HashSet<Events>();
                // Decode reads each word as little-endian, matching Encode below.
                var flagByte = (Events)data.ToUInt16(byteIndex * 2, true);
                // HasFlag is true when all of a member's bits are set. A multi-bit member
                // therefore needs every one of its bits, and a member with value 0 would be added
                // to every set.
                foreach (var e in Enum.GetValues(typeof(Events)).OfType<Events>())
                {
                    if (flagByte.HasFlag(e))
                    {
                        events[byteIndex].Add(e);
                    }
                }

            }
            return events;
        }

        protected override byte[] OnEncode(HashSet<Events>[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            // Arrays longer than four are accepted; only the first four sets are written.
            if (value.Length < 4)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
            var buffer = new byte[Length];
            for (var byteIndex = 0; byteIndex < 4; byteIndex++)
            {
                var eventCodeGroup = value[byteIndex];
                // Each flag is cast to ushort before being ORed in, so all 16 bits are kept. A
                // null group leaves its two bytes zero.
                var eventCode = eventCodeGroup?.Aggregate<Events, ushort>(0, (current, e) => (ushort)(current | (ushort)e));
                if(eventCode != null) eventCode.Value.GetBytes(true, buffer, byteIndex * 2);
            }
            return buffer;
        }

        #endregion
    }
}
