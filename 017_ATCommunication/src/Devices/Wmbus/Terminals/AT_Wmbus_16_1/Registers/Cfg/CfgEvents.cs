/*
 * Maps the 2-byte writable register 0xb4 to a list of event types stored as a bitmap of
 * EventCodes. Encoding translates each type to a code through
 * DeviceEvents.EventCodesToTypesMap.Reverse and packs the codes into a ushort. Decoding unpacks
 * the bitmap and translates through Forward. The private AvailableEventsProvider defines the
 * allowed types as every available EventCode mapped forward. OccupiedFrameLength asks DeviceEvents
 * which register reports each selected event and returns the largest 1 + register length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgEvents : FrameConfigurationT<Types>
    {
        private readonly RegistersCollection _collection;
        private readonly DeviceEvents _deviceEvents;

        protected override int MaximumAmountOfItems
        {
            // Each access rebuilds the provider's list, so this count is recomputed every time.
            get { return AvailableValuesProvider.Values.Count; }
        }

        /// <summary>
        /// Returns 0 when no value has been set.
        /// </summary>
        internal int OccupiedFrameLength
        {
            get
            {
                if (Value == null)
                {
                    return 0;
                }

                return GetOccupiedFrameLength(Value);
            }
        }

        public override byte Length
        {
            get { return 2; }
            set { }
        }

        public override byte Number
        {
            get { return 0xb4; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        internal CfgEvents(DeviceEvents deviceEvents, RegistersCollection collection)
            : base(new AvailableEventsProvider())
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            _deviceEvents = deviceEvents;
            _collection = collection;
        }

        private int GetOccupiedFrameLength(IEnumerable<Types> eventsCodes)
        {
            int maxDataLength = 0;

            foreach (Types eventCode in eventsCodes)
            {
                // Every selected event is mapped to the register that carries its data, so the
                // frame length depends on DeviceEvents as well as on the collection.
                byte registerNumber = _deviceEvents.GetRegisterNumber(eventCode);
                IRegister register = _collection.GetOrCreateRegister(registerNumber);
                int registerDataLength = 1 + register.Length;
                if (registerDataLength > maxDataLength)
                {
                    maxDataLength = registerDataLength;
                }
            }

            return maxDataLength;
        }

        protected override byte[] OnEncode(IList<Types> value)
        {
            // Codes are packed into one ushort bitmap, so duplicate events set the same bit and
            // appear only once after decoding.
            return BitConverterExtension.GetBytes(EnumExtensionT<EventCodes>.ToUInt16(
                from @event in value
                select DeviceEvents.EventCodesToTypesMap.Reverse[@event]), true);
        }

        protected override IList<Types> OnDecode(byte[] data)
        {
            // Reads the first two bytes as the bitmap, with the same byte-order flag used when
            // encoding.
            return
                (from eventCode in
                     EnumExtensionT<EventCodes>.GetValues(BitConverterExtension.ToUInt16(data, 0, true))
                 let @event = DeviceEvents.EventCodesToTypesMap.Forward[eventCode]
                 select @event).ToList();
        }

        public IEnumerable<Types> AvailableEvents
        {
            get { return DeviceEvents.StaticAvailableEvents; }
        }

        private class AvailableEventsProvider : IValuesProvider<Types>
        {
            public ICollection<Types> Values
            {
                get
                {
                    // A fresh list is built on every read, so callers may change it without
                    // affecting later reads.
                    List<Types> availableEvents = (
                        from eventCode in EnumExtensionT<EventCodes>.GetAvailableValues()
                        let @event = DeviceEvents.EventCodesToTypesMap.Forward[eventCode]
                        select @event
                        ).ToList();

                    return availableEvents;
                }
            }
        }
    }
}
