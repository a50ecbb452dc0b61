/*
 * Read-only two-byte register 23 that turns a device error code into a set of event types and
 * back, and tells the event layer how each type maps to an alarm. Decoding stores the raw code in
 * ErrorCode, expands it into EventCodes values with GetValues and translates each one through
 * EventCodesToTypesMap. Encoding runs the reverse map. The same ErrorCode feeds IsAlarmSet and the
 * hex parameter from GetParameters, so both reflect the last decode or encode. SetAlarmDetails and
 * EventConfiguration use PrivateEventsConfiguration to attach each type to an alarm with an
 * optional device path.
 */
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class DeviceEvents : Register<HashSet<Types>>, IEventTypeConfigurationProvider
    {
        public ushort ErrorCode { get; private set; }

        public override byte Length {
            get { return 2; }
            // The length is fixed at 2, and assignments are ignored.
            set { }
        }

        public override byte Number { get { return 23; } }

        public override bool IsReadOnly { get { return true; } }

        protected override HashSet<Types> OnDecode(byte[] data)
        {
            // ErrorCode is assigned before the set is built, so it keeps the raw value even if the
            // mapping afterwards throws.
            ErrorCode = data.ToUInt16(0, true);
            // Each EventCodes value that GetValues yields is looked up in the forward map. The ten
            // entries pair distinct codes with distinct types, so no two codes collapse into one
            // set element.
            return new HashSet<Types>(EnumExtensionT<EventCodes>
                .GetValues(ErrorCode)
                .Select(e => EventCodesToTypesMap.Forward[e])
            );
        }

        protected override byte[] OnEncode(HashSet<Types> value)
        {
            // For example, {Types.MaxFlow, Types.Leak} becomes EventCodes.MaxFlow and
            // EventCodes.Leakeage before ToUInt16 combines them into one 16-bit code.
            var codes = value.Select(e => EventCodesToTypesMap.Reverse[e]);
            ErrorCode = EnumExtensionT<EventCodes>.ToUInt16(codes);
            // GetBytes uses the same true flag that ToUInt16 uses on decode, so the bytes
            // round-trip in the same order.
            return ErrorCode.GetBytes(true);
        }

        internal bool IsAlarmSet(EventCodes alarm)
        {
            // This tests the cached ErrorCode, so it answers from the last decode or encode and
            // sees a zero code before either has run.
            return EnumExtensionT<EventCodes>.IsSet(alarm, ErrorCode);
        }

        #region IEventTypeConfigurationProvider Members

        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(Types key)
        {
            return PrivateEventsConfiguration[key];
        }

        #endregion

        /// <summary>
        /// The forward direction is used by decode and by StaticAvailableEvents, and the reverse
        /// direction by encode. EventCodes.Leakeage pairs with Types.Leak.
        /// </summary>
        internal static BidirectionalDictionary<EventCodes, Types> EventCodesToTypesMap =
            new BidirectionalDictionary<EventCodes, Types> {
                {EventCodes.MaxFlow, Types.MaxFlow},
                {EventCodes.MinFlow, Types.MinFlow},
                {EventCodes.NoFlow, Types.NoFlow},
                {EventCodes.Leakeage, Types.Leak},
                {EventCodes.LowBatteryState, Types.LowBatteryState},
                {EventCodes.ResetPor, Types.ResetPor},
                {EventCodes.ResetExtr, Types.ResetExtr},
                {EventCodes.ResetBor, Types.ResetBor},
                {EventCodes.ResetIwdg, Types.ResetIwdg},
                {EventCodes.WorkingTimeExceedBatteryLife, Types.BatteryTimeExceed},
            };

        /// <summary>
        /// Flow and leak events carry device path "1.1", while battery and reset events carry no
        /// path. EventConfiguration and SetAlarmDetails look entries up by event type.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration =
            new EventsTypesCollection<EventCodes> {
                {EventCodes.MaxFlow, new EventTypeDevicePathPair(Types.MaxFlow, "1.1")},
                {EventCodes.MinFlow, new EventTypeDevicePathPair(Types.MinFlow, "1.1")},
                {EventCodes.NoFlow, new EventTypeDevicePathPair(Types.NoFlow, "1.1")},
                {EventCodes.Leakeage, new EventTypeDevicePathPair(Types.Leak, "1.1")},
                {EventCodes.LowBatteryState, new EventTypeDevicePathPair(Types.LowBatteryState, null)},
                {EventCodes.ResetPor, new EventTypeDevicePathPair(Types.ResetPor, null)},
                {EventCodes.ResetExtr, new EventTypeDevicePathPair(Types.ResetExtr, null)},
                {EventCodes.ResetBor, new EventTypeDevicePathPair(Types.ResetBor, null)},
                {EventCodes.ResetIwdg, new EventTypeDevicePathPair(Types.ResetIwdg, null)},
                {
                    EventCodes.WorkingTimeExceedBatteryLife,
                    new EventTypeDevicePathPair(Types.BatteryTimeExceed, null)
                },
            };

        /// <summary>
        /// Exposes the ten event types on the forward side of the map.
        /// </summary>
        internal static ICollection<Types> StaticAvailableEvents { get { return EventCodesToTypesMap.Forward.Values; } }

        public IEnumerable<Types> AvailableEvents { get { return StaticAvailableEvents; } }

        public override bool IsEvent { get { return true; } }

        internal override bool HasAlarmDetails { get { return true; } }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Nothing is marked while the register has no decoded value.
            if (Value == null)
                return;
            foreach (var type in Value) {
                // Each type in the set gets or creates its alarm from its path pair and is flagged
                // as both occurred and stored. Types not in the set leave the collection
                // untouched.
                var ev = collection.GetOrCreateAlarm(PrivateEventsConfiguration[type]);
                ev.Occurred = true;
                ev.IsStored = true;
            }
        }

        public override ParameterBase[] GetParameters()
        {
            // Reports ErrorCode as a single EventHex numeric parameter, so before any decode it
            // reports zero.
            return new ParameterBase[] {
                new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.EventHex, ErrorCode, null)
            };
        }

        internal override bool HasInstantReadParameters { get { return true; } }
    }
}
