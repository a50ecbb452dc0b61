/*
 * Converts the event flags register between a three-byte parameter and Data.DeviceEvents, and
 * supplies the event configuration that alarm handling looks up. Decoding uses
 * EventCodesToTypesMap forward and encoding uses it in reverse. Autoreset uses the same map for
 * its reset mask. PrivateEventsConfiguration holds one EventTypeDevicePathPair per type from the
 * map and from AlarmCodeTypes, and StaticAvailableEvents exposes its keys. SetAlarmDetails turns
 * the decoded current and stored flags into alarms, and the IResetableRegister write clears the
 * flags.
 */
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Parameters;
using EventTypes = AT.Models.Events.Types;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Stored and current event flags (register 0x60), sent as device-specific error flags. Each
    /// event code maps to the event type of its event register 0x40 to 0x4F.
    /// </summary>
    public class DeviceEvents : WmbusRegister<Data.DeviceEvents>, IEventTypeConfigurationProvider, IResetableRegister
    {
        /// <summary>
        /// Marks this register as an event register, not a plain value register.
        /// </summary>
        public override bool IsEvent { get { return true; } }

        internal DeviceEvents() { }

        internal override ValueTypes ValueType { get { return ValueTypes.ErrorFlagsBinary; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_24_BIT_INTEGER; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC; } }
        public override byte Number { get { return RegisterCodes.DeviceEvents; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return true; } }

        /// <summary>
        /// Both sides must stay unique, because encoding looks codes up through Reverse. For
        /// example, StrongLighting maps to Magnetic, so encoding Magnetic gives StrongLighting.
        /// </summary>
        internal static readonly BidirectionalDictionary<EventCodes, EventTypes> EventCodesToTypesMap = new BidirectionalDictionary<EventCodes, EventTypes>
        {
            {EventCodes.MagneticField, EventTypes.MagneticFieldAction},
            {EventCodes.StrongLighting, EventTypes.Magnetic},
            {EventCodes.DeviceRemoved, EventTypes.DeviceRemove},
            {EventCodes.NoFlow, EventTypes.NoFlow},
            {EventCodes.MinFlow, EventTypes.FlowMin},
            {EventCodes.MaxFlow, EventTypes.FlowMax},
            {EventCodes.ReverseFlow, EventTypes.FlowReverse},
            {EventCodes.WaterLeakage, EventTypes.WaterLeak},
            {EventCodes.ProcessorReset, EventTypes.Reset},
            {EventCodes.TipError, EventTypes.ReedSwitchStrongMagnetic},
            {EventCodes.LowBatteryVoltage, EventTypes.LowBatteryVoltage},
            {EventCodes.WorkingTimeExceedBatteryLife, EventTypes.WorkingTimeExceedBatteryLife},
            {EventCodes.BatteryPowerOverflow, EventTypes.BatteryPowerOverflow},
            {EventCodes.InvalidProcesorRegisterValue, EventTypes.Autotest},
            {EventCodes.AccessError, EventTypes.AccessError},
            {EventCodes.InstructionExecuted, EventTypes.InstructionExecuted},
        };

        /// <summary>
        /// Event types the Device raises from the application alarm code, next to the flags above.
        /// </summary>
        static readonly EventTypes[] AlarmCodeTypes =
        {
            EventTypes.MagneticField, EventTypes.MinFlow, EventTypes.MaxFlow, EventTypes.ReverseFlow,
            EventTypes.WaterLeak, EventTypes.ProcessorReset, EventTypes.Autotest
        };

        /// <summary>
        /// Union removes types that appear both in the map and in AlarmCodeTypes. This matters
        /// because ToDictionary throws on duplicate keys.
        /// </summary>
        static readonly Dictionary<EventTypes, EventTypeDevicePathPair> PrivateEventsConfiguration =
            EventCodesToTypesMap.Forward.Values.Union(AlarmCodeTypes).ToDictionary(t => t, t => new EventTypeDevicePathPair(t));

        /// <summary>
        /// Copied to an array once, so the exposed collection does not follow later changes to the
        /// dictionary.
        /// </summary>
        internal static readonly ICollection<EventTypes> StaticAvailableEvents = PrivateEventsConfiguration.Keys.ToArray();

        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(EventTypes key)
        {
            // The dictionary indexer throws KeyNotFoundException for a type that has no
            // configuration here.
            return PrivateEventsConfiguration[key];
        }

        public override Data.DeviceEvents OnDecode(Parameter parameter)
        {
            var deviceEvents = new Data.DeviceEvents();
            // Each flag is decoded as an EventCodes value and stored under its mapped event type.
            deviceEvents.Decode<EventCodes>(parameter.Data, e => EventCodesToTypesMap.Forward[e]);
            return deviceEvents;
        }

        protected override byte[] OnEncode(Data.DeviceEvents value)
        {
            // The event types are mapped back to device codes, and the resulting bytes are loaded
            // into Parameter, which is returned.
            Parameter.Decode(value.Encode(e => EventCodesToTypesMap.Reverse[e]));
            return Parameter.Data;
        }

        internal override bool HasAlarmDetails { get { return true; } }

        /// <summary>
        /// Alarms are only created or updated for events whose current or stored flag is set.
        /// </summary>
        internal override void SetAlarmDetails(EventsCollection collection)
        {
            if (Value == null)
            {
                return;
            }
            // Only the mapped types are visited. The AlarmCodeTypes entries are not set from these
            // flags.
            foreach (var type in EventCodesToTypesMap.Forward.Values)
            {
                bool currentStatus = Value.IsCurrentEventSet(type);
                bool storedStatus = Value.IsStoredEventSet(type);
                // An event with neither flag set is skipped, so an alarm already in the collection
                // for it is left unchanged.
                if (currentStatus || storedStatus)
                {
                    // Looks up the alarm by configuration pair, so the same event type always
                    // updates the same alarm.
                    var alarm = collection.GetOrCreateAlarm(PrivateEventsConfiguration[type]);
                    alarm.IsCurrent = currentStatus;
                    alarm.IsStored = storedStatus;
                    alarm.Occurred = true;
                }
            }
        }

        internal override bool HasInstantReadParameters { get { return true; } }

        public override ParameterBase[] GetParameters()
        {
            // Combines the stored and current flags, so a bit set in either shows. For example,
            // 0b0101 combined with 0b0011 gives 0b0111.
            return new ParameterBase[] { new Numeric(Types.HighFrequencyEvents, (Value.Stored | Value.Current)) };
        }

        /// <summary>
        /// A fresh value has no flags set, so this write clears all events on the device.
        /// </summary>
        void IResetableRegister.Encode()
        {
            Encode(new Data.DeviceEvents());
        }
    }
}
