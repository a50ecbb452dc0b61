/*
 * Decodes a read-only two-byte status word, register 23, into a set of event types and encodes
 * such a set back. OnDecode stores the raw word in ErrorCode, splits it into EventCodes members
 * and maps each one to a Types value through EventCodesToTypesMap; OnEncode does the reverse
 * lookup. A second table pairs each code with an event type and a device path. Both the
 * IEventTypeConfigurationProvider lookup and SetAlarmDetails use that second table, so every type
 * decoded through the first table needs an entry in the second.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class DeviceEvents : AT.Communication.Registers.Register<HashSet<Types>>, IEventTypeConfigurationProvider
    {
        /// <summary>
        /// The map is bidirectional so one table serves decoding (Forward, code to type) and
        /// encoding (Reverse, type to code). Its Forward values also form the list of events this
        /// device offers.
        /// </summary>
        internal static Apt.Utils.Collections.Dictionaries.BidirectionalDictionary<EventCodes, Types> EventCodesToTypesMap = new Apt.Utils.Collections.Dictionaries.BidirectionalDictionary<EventCodes, Types>
        {
            {EventCodes.MaxFlow, Types.MaxFlow},
            {EventCodes.MinFlow, Types.MinFlow},
            {EventCodes.NoFlow, Types.NoFlow},
            {EventCodes.Leakeage, Types.Leakage},
            {EventCodes.LowBatteryState, Types.LowBatteryState},
            {EventCodes.ResetPor, Types.ResetPor},
            {EventCodes.ResetExtr, Types.ResetExtr},
            {EventCodes.ResetBor, Types.ResetBor},
            {EventCodes.ResetIwdg, Types.ResetIwdg},
            {EventCodes.WorkingTimeExceedBatteryLife, Types.WorkingTimeExceedBatteryLife}
        };

        /// <summary>
        /// Flow and leakage events carry the path "1.1", while the battery, reset and working-time
        /// events carry null.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration = new EventsTypesCollection<EventCodes>
        {
            {EventCodes.MaxFlow, new EventTypeDevicePathPair(Types.MaxFlow, "1.1")},
            {EventCodes.MinFlow, new EventTypeDevicePathPair(Types.MinFlow, "1.1")},
            {EventCodes.NoFlow, new EventTypeDevicePathPair(Types.NoFlow, "1.1")},
            {EventCodes.Leakeage, new EventTypeDevicePathPair(Types.Leakage, "1.1")},
            {EventCodes.LowBatteryState, new EventTypeDevicePathPair(Types.LowBatteryState, null)},
            {EventCodes.ResetPor, new EventTypeDevicePathPair(Types.ResetPor, null)},
            {EventCodes.ResetExtr, new EventTypeDevicePathPair(Types.ResetExtr, null)},
            {EventCodes.ResetBor, new EventTypeDevicePathPair(Types.ResetBor, null)},
            {EventCodes.ResetIwdg, new EventTypeDevicePathPair(Types.ResetIwdg, null)},
            {EventCodes.WorkingTimeExceedBatteryLife, new EventTypeDevicePathPair(Types.WorkingTimeExceedBatteryLife, null)}
        };

        /// <summary>
        /// Holds the raw word from the last decode or encode and is 0 until one of them runs.
        /// IsAlarmSet and GetParameters read it, so both reflect whichever of the two happened
        /// last.
        /// </summary>
        public ushort ErrorCode { get; private set; }

        public override byte Length
        {
            get { return 2; }
            set { }
        }

        public override byte Number
        {
            get { return 23; }
        }

        public override bool IsReadOnly { get { return true; } }

        protected override HashSet<Types> OnDecode(byte[] data)
        {
            ErrorCode = BitConverterExtension.ToUInt16(data, 0, true);
            var alarms = EnumExtensionT<EventCodes>.GetValues(ErrorCode);
            // Each EventCodes member that EnumExtensionT reports in the word becomes one event
            // type in the returned set.
            return new HashSet<Types>(alarms.Select(e => EventCodesToTypesMap.Forward[e]));
        }

        protected override byte[] OnEncode(HashSet<Types> value)
        {
            var alarms = value.Select(e => EventCodesToTypesMap.Reverse[e]);

            // Encoding also overwrites ErrorCode, so a written value replaces the last decoded one
            // for IsAlarmSet.
            ErrorCode = EnumExtensionT<EventCodes>.ToUInt16(alarms);
            return BitConverterExtension.GetBytes(ErrorCode, true);
        }

        internal bool IsAlarmSet(EventCodes alarm)
        {
            return EnumExtensionT<EventCodes>.IsSet(alarm, ErrorCode);
        }

        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(Types key)
        {
            return PrivateEventsConfiguration[key];
        }

        internal static ICollection<Types> StaticAvailableEvents { get { return EventCodesToTypesMap.Forward.Values; } }

        public IEnumerable<Types> AvailableEvents
        {
            get { return StaticAvailableEvents; }
        }

        public override bool IsEvent { get { return true; } }

        internal override bool HasAlarmDetails { get { return true; } }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Nothing is reported until a decode has produced a value.
            if (Value == null)
            {
                return;
            }

            foreach (var type in Value)
            {
                // Each decoded type fetches or creates its alarm from the configured type and path
                // pair, then marks it as both occurred and stored.
                var alarm = collection.GetOrCreateAlarm(PrivateEventsConfiguration[type]);
                alarm.Occurred = true;
                alarm.IsStored = true;
            }
        }

        /// <summary>
        /// Exposes the raw status word as a single common numeric parameter, which is 0 if nothing
        /// has been decoded or encoded yet.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(AT.Models.Parameters.Types.Common, ErrorCode)
            };
        }

        internal override bool HasInstantReadParameters { get { return true; } }
    }
}
