/*
 * Maps an 8-byte register to four per-interface event-enable sets, one 2-byte slot per interface.
 * Only the even byte of each slot (offset InterfaceNumber * 2) holds flags. Decoding builds
 * entries in interface order 0 to 3. Encoding places each entry by its own InterfaceNumber, so
 * array order does not matter. ValidateOnEncode requires one entry for each of the four
 * interfaces, with only events from AvailableEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils;
using AT.Communication.Registers;
using AT.Models.Events;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
    public abstract class InterfacesEventsEnableBase :
    Register<AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents[]>
    {
        /// <summary>
        /// Unlike the device-level enable base, this list is not virtual. It is the full set of
        /// events that validation accepts.
        /// </summary>
        public IEnumerable<Types> AvailableEvents => new[]
        {
            Types.PreLimitFirst,
            Types.PreLimitSecond,
            Types.LimitFirst,
            Types.LimitSecond,
            Types.MaxRate
        };

        public override byte Length
        {
            get { return 8; }
            set { }
        }

        protected override AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents[] OnDecode(byte[] data)
        {
            AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents[] result = new AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents[4];

            // Interface i reads byte i*2, so bytes 0, 2, 4 and 6 carry flags and the odd bytes are
            // ignored. For example, byte 6 = 0x14 gives interface 3 with LimitFirst and MaxRate.
            for (int i = 0; i < 4; i++)
            {
                byte b = data[i * 2];

                AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents events = new AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents();
                events.InterfaceNumber = (byte)i;

                List<Types> r = new List<Types>();
                events.Events = r;

                if ((b & 0x01) > 0)
                {
                    r.Add(Types.PreLimitFirst);
                }

                if ((b & 0x02) > 0)
                {
                    r.Add(Types.PreLimitSecond);
                }

                if ((b & 0x04) > 0)
                {
                    r.Add(Types.LimitFirst);
                }

                if ((b & 0x08) > 0)
                {
                    r.Add(Types.LimitSecond);
                }

                if ((b & 0x10) > 0)
                {
                    r.Add(Types.MaxRate);
                }

                result[i] = events;
            }

            return result;
        }

        /// <summary>
        /// Each item's flags go to offset InterfaceNumber*2. Odd bytes, and slots with no item,
        /// stay zero. An item with null Events writes 0x00 to its slot. Example: interface 3 with
        /// {LimitFirst, MaxRate} sets result[6] = 0x14.
        /// </summary>
        protected override byte[] OnEncode(AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            byte[] result = new byte[8];
            foreach (var item in value)
            {
                byte b = 0;

                if (item.Events != null)
                {
                    if (item.Events.Contains(Types.PreLimitFirst)) { b |= 0x01; }
                    if (item.Events.Contains(Types.PreLimitSecond)) { b |= 0x02; }
                    if (item.Events.Contains(Types.LimitFirst)) { b |= 0x04; }
                    if (item.Events.Contains(Types.LimitSecond)) { b |= 0x08; }
                    if (item.Events.Contains(Types.MaxRate)) { b |= 0x10; }
                }

                result[item.InterfaceNumber * 2] = b;
            }
            return result;
        }

        /// <summary>
        /// Exactly four entries with InterfaceNumber 0 to 3, each used once, together cover every
        /// interface. This means OnEncode writes every slot exactly once. Any event outside
        /// AvailableEvents throws.
        /// </summary>
        protected override void ValidateOnEncode(AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.InterfacesEvents[] value)
        {
            if (value.Length != 4) throw new ArgumentException("value has invalid lenght");

            byte[] counters = new byte[4];
            var availableEvents = AvailableEvents;
            foreach (var item in value)
            {
                if (item.InterfaceNumber > 3) throw new Exception("InterfaceNumber is out of range");
                // The counters array is indexed by interface. A second entry with the same number
                // is rejected before it could overwrite an earlier slot in OnEncode.
                if (counters[item.InterfaceNumber] > 0) throw new Exception("InterfaceNumber can't occour more than once");
                counters[item.InterfaceNumber]++;

                if (item.Events != null)
                {
                    foreach (var eventType in item.Events)
                    {
                        ValidationUtils.ThrowIfIsOutOfRange(availableEvents, eventType);
                    }
                }
            }
        }
    }
}
