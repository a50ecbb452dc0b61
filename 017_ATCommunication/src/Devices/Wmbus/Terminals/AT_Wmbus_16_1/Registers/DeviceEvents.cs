/*
 * Decodes the three event bytes into Data.DeviceEvents and back, translating device EventCodes to
 * shared event Types through a two-way map. EventCodesToTypesMap drives decoding, encoding and the
 * list of available events. EventCodeToRegisterNrMap links each type to its details register, and
 * FlowEvents decides which types get device path "1.1". After a value has been decoded,
 * SetAlarmDetails writes one alarm entry for each event in Value.AllList.
 */
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Registers;
using AT.Events;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    /// <summary>Stored (2 bytes) and current (1 byte) event bits sent after the clock in a T1 frame.</summary>
    public class DeviceEvents : Register<Data.DeviceEvents>, IEventTypeConfigurationProvider
    {
        /// <summary>
        /// Fixed at three bytes; the empty setter discards any assigned length.
        /// </summary>
        public override byte Length
        {
            get { return 3; }
            set { }
        }

        public override byte Number => RegisterCodes.DeviceEvents;

        public override bool IsReadOnly => true;

        protected override Data.DeviceEvents OnDecode(byte[] data)
        {
            var value = new Data.DeviceEvents();
            // Device codes become shared Types through the forward side of the map, and OnEncode
            // uses the reverse side, so one pair added to the map serves both directions.
            value.Decode<EventCodes>(data, e => EventCodesToTypesMap.Forward[e]);
            return value;
        }

        protected override byte[] OnEncode(Data.DeviceEvents value)
            => value.Encode<EventCodes>(e => EventCodesToTypesMap.Reverse[e]);

        /// <summary>
        /// Names differ across the two sides: MinFlow pairs with ContinuousLowFlow, MaxFlow with
        /// ContinuousHighFlow, TipError with ErrorTip and InstructionExecuted with ExpectedData.
        /// The values here also make up StaticAvailableEvents.
        /// </summary>
        internal static BidirectionalDictionary<EventCodes, Types> EventCodesToTypesMap =
            new BidirectionalDictionary<EventCodes, Types>
            {
                {EventCodes.MagneticField, Types.MagneticField},
                {EventCodes.StrongLighting, Types.StrongLighting},
                {EventCodes.DeviceRemoved, Types.DeviceRemoved},
                {EventCodes.NoFlow, Types.NoFlow},
                {EventCodes.MinFlow, Types.ContinuousLowFlow},
                {EventCodes.MaxFlow, Types.ContinuousHighFlow},
                {EventCodes.ReverseFlow, Types.ReverseFlow},
                {EventCodes.WaterLeakage, Types.WaterLeakage},
                {EventCodes.ProcessorReset, Types.ProcessorReset},
                {EventCodes.TipError, Types.ErrorTip},
                {EventCodes.LowBatteryVoltage, Types.LowBatteryVoltage},
                {EventCodes.WorkingTimeExceedBatteryLife, Types.WorkingTimeExceedBatteryLife},
                {EventCodes.BatteryPowerOverflow, Types.BatteryPowerOverflow},
                {EventCodes.AccessError, Types.AccessError},
                {EventCodes.InstructionExecuted, Types.ExpectedData},
            };

        /// <summary>Event type to the register holding that event's details (0x80..0x8F).</summary>
        internal static readonly Dictionary<Types, byte> EventCodeToRegisterNrMap = new Dictionary<Types, byte>
        {
            {Types.MagneticField, RegisterCodes.MagneticFieldEvent},
            {Types.StrongLighting, RegisterCodes.StrongLightingEvent},
            {Types.DeviceRemoved, RegisterCodes.DeviceRemovedEvent},
            {Types.NoFlow, RegisterCodes.NoFlowEvent},
            {Types.ContinuousLowFlow, RegisterCodes.MinFlowEvent},
            {Types.ContinuousHighFlow, RegisterCodes.MaxFlowEvent},
            {Types.ReverseFlow, RegisterCodes.ReverseFlowEvent},
            {Types.WaterLeakage, RegisterCodes.WaterLeakageEvent},
            {Types.ProcessorReset, RegisterCodes.ProcessorResetEvent},
            {Types.ErrorTip, RegisterCodes.ErrorTipEvent},
            {Types.LowBatteryVoltage, RegisterCodes.LowBatteryVoltageEvent},
            {Types.WorkingTimeExceedBatteryLife, RegisterCodes.WorkingTimeExceedBatteryLifeEvent},
            {Types.BatteryPowerOverflow, RegisterCodes.BatteryPowerOverflowEvent},
            {Types.AccessError, RegisterCodes.AccessErrorEvent},
            {Types.ExpectedData, RegisterCodes.InstructionExecutedEvent},
        };

        /// <summary>
        /// Event types that EventConfiguration gives device path "1.1"; every other type gets a
        /// null path.
        /// </summary>
        private static readonly HashSet<Types> FlowEvents = new HashSet<Types>
            {Types.NoFlow, Types.ContinuousLowFlow, Types.ContinuousHighFlow, Types.ReverseFlow, Types.WaterLeakage};

        /// <summary>
        /// These are the forward map's values, so adding a pair to EventCodesToTypesMap also adds
        /// its type here.
        /// </summary>
        internal static ICollection<Types> StaticAvailableEvents => EventCodesToTypesMap.Forward.Values;

        /// <summary>
        /// Standard Dictionary indexer, so a type with no entry in EventCodeToRegisterNrMap throws
        /// KeyNotFoundException.
        /// </summary>
        internal byte GetRegisterNumber(Types eventType) => EventCodeToRegisterNrMap[eventType];

        /// <summary>
        /// Explicit interface implementation, reached only through a cast. For example, NoFlow
        /// yields the pair (NoFlow, "1.1") and MagneticField yields (MagneticField, null).
        /// </summary>
        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(Types key)
            => new EventTypeDevicePathPair(key, FlowEvents.Contains(key) ? "1.1" : null);

        public override bool IsEvent => true;

        internal override bool HasAlarmDetails => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Returns early before any value has been decoded, leaving the collection untouched.
            if (Value == null)
                return;
            foreach (var type in Value.AllList)
            {
                // The cast to the interface is needed to reach the explicit EventConfiguration, so
                // flow events are looked up with path "1.1" and all others with a null path.
                var alarm = collection.GetOrCreateAlarm(((IEventTypeConfigurationProvider) this).EventConfiguration(type));
                alarm.IsCurrent = Value.IsCurrentEventSet(type);
                alarm.IsStored = Value.IsStoredEventSet(type);
                // Occurred is set for every type in AllList, regardless of the current and stored
                // bits copied just above.
                alarm.Occurred = true;
            }
        }
    }
}
