/*
 * Turns the read-only two-byte register 0x17 into the set of event types the device reports, and
 * acts as the event configuration provider for the other alarm registers. Decoding reads a 16-bit
 * ErrorCode, splits it into EventCodes members and maps each one through EventCodesToTypesMap.
 * Encoding walks the same map in reverse and packs the codes back into ErrorCode. ErrorCode keeps
 * its value from the last decode or encode, and GetParameters reports it. SetAlarmDetails marks
 * each decoded type as occurred and stored; the duration, date and count registers look up their
 * alarm configuration here by event type.
 */
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class DeviceEvents
        : Register<HashSet<AT.Models.Events.Types>>, IEventTypeConfigurationProvider
    {
        /// <summary>
        /// Both directions of this map are used: Forward when decoding and for AvailableEvents,
        /// Reverse when encoding. Each of the fifteen codes listed here also appears in
        /// PrivateEventsConfiguration, so a new code needs an entry in both.
        /// </summary>
        internal static BidirectionalDictionary<EventCodes, AT.Models.Events.Types> EventCodesToTypesMap =
            new BidirectionalDictionary<EventCodes, AT.Models.Events.Types>()
            {
                { EventCodes.MagneticField, AT.Models.Events.Types.MagneticFieldAppeared },
                { EventCodes.LightExposure, AT.Models.Events.Types.LightExposure },
                { EventCodes.DeviceRemoved, AT.Models.Events.Types.DeviceRemove },
                { EventCodes.NoFlow, AT.Models.Events.Types.NoFlow },
                { EventCodes.MinFlow, AT.Models.Events.Types.MinFlow },
                { EventCodes.MaxFlow, AT.Models.Events.Types.MaxFlow },
                { EventCodes.ReverseFlow, AT.Models.Events.Types.ReverseFlow },
                { EventCodes.Leakeage, AT.Models.Events.Types.Leakeage },
                { EventCodes.LowBatteryState, AT.Models.Events.Types.BatteryLowVoltage },
                { EventCodes.WorkingDays, AT.Models.Events.Types.DeviceWorkingDays },
                { EventCodes.DetectorsError, AT.Models.Events.Types.DetectorErrorDuration },
                { EventCodes.ResetPor, AT.Models.Events.Types.DeviceResetPor },
                { EventCodes.ResetExtr, AT.Models.Events.Types.DeviceResetExtr },
                { EventCodes.ResetBor, AT.Models.Events.Types.DeviceResetBor },
                { EventCodes.ResetIwdg, AT.Models.Events.Types.DeviceResetIwdg }
            };
        /// <summary>
        /// Pairs each event with a device path: NoFlow, MinFlow, MaxFlow, ReverseFlow and Leakeage
        /// carry "1.1", and the rest carry none. EventConfiguration and SetAlarmDetails index it by
        /// event type.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration =
            new EventsTypesCollection<EventCodes>()
            {
                {  EventCodes.MagneticField, new EventTypeDevicePathPair(AT.Models.Events.Types.MagneticFieldAppeared) },
                {  EventCodes.LightExposure, new EventTypeDevicePathPair(AT.Models.Events.Types.LightExposure) },
                {  EventCodes.DeviceRemoved, new EventTypeDevicePathPair(AT.Models.Events.Types.DeviceRemove) },
                {  EventCodes.NoFlow, new EventTypeDevicePathPair(AT.Models.Events.Types.NoFlow, "1.1") },
                {  EventCodes.MinFlow, new EventTypeDevicePathPair(AT.Models.Events.Types.MinFlow, "1.1") },
                {  EventCodes.MaxFlow, new EventTypeDevicePathPair(AT.Models.Events.Types.MaxFlow, "1.1") },
                {  EventCodes.ReverseFlow, new EventTypeDevicePathPair(AT.Models.Events.Types.ReverseFlow, "1.1") },
                {  EventCodes.Leakeage, new EventTypeDevicePathPair(AT.Models.Events.Types.Leakeage, "1.1") },
                {  EventCodes.LowBatteryState, new EventTypeDevicePathPair(AT.Models.Events.Types.BatteryLowVoltage) },
                {  EventCodes.WorkingDays, new EventTypeDevicePathPair(AT.Models.Events.Types.DeviceWorkingDays) },
                {  EventCodes.DetectorsError, new EventTypeDevicePathPair(AT.Models.Events.Types.DetectorErrorDuration) },
                {  EventCodes.ResetPor, new EventTypeDevicePathPair(AT.Models.Events.Types.DeviceResetPor) },
                {  EventCodes.ResetExtr, new EventTypeDevicePathPair(AT.Models.Events.Types.DeviceResetExtr) },
                {  EventCodes.ResetBor, new EventTypeDevicePathPair(AT.Models.Events.Types.DeviceResetBor) },
                {  EventCodes.ResetIwdg, new EventTypeDevicePathPair(AT.Models.Events.Types.DeviceResetIwdg) }
            };

        public ushort ErrorCode { get; private set; }

        public override byte Length { get { return 0x02; } set { } }
        public override byte Number { get { return 0x17; } }
        public override bool IsReadOnly { get { return true; } }

        protected override HashSet<AT.Models.Events.Types> OnDecode(byte[] data)
        {
            // The same true argument is passed in OnEncode, so both directions use one byte order.
            ErrorCode = BitConverterExtension.ToUInt16(data, 0, true);
            // Every code extracted from ErrorCode must have a Forward entry, and the HashSet holds
            // each resulting type once.
            return new HashSet<AT.Models.Events.Types>(
                EnumExtensionT<EventCodes>.GetValues(ErrorCode).Select(e =>
                    EventCodesToTypesMap.Forward[e]));
        }

        protected override byte[] OnEncode(HashSet<AT.Models.Events.Types> value)
        {
            // Every type in the set must have a Reverse entry, so only types listed in
            // AvailableEvents can be written.
            var errCodes = value.Select(e => EventCodesToTypesMap.Reverse[e]);
            ErrorCode = EnumExtensionT<EventCodes>.ToUInt16(errCodes);
            return BitConverterExtension.GetBytes(ErrorCode, true);
        }

        public bool IsAlarmSet(AT.Models.Events.Types @event)
        {
            // Returns false rather than throwing before the register has been decoded.
            return this.Value != null && this.Value.Contains(@event);
        }

        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(AT.Models.Events.Types key)
        {
            return PrivateEventsConfiguration[key];
        }

        /// <summary>
        /// This is static, so the supported event types can be listed without an instance.
        /// </summary>
        internal static System.Collections.Generic.ICollection<AT.Models.Events.Types> StaticAvailableEvents => EventCodesToTypesMap.Forward.Values;

        public IEnumerable<AT.Models.Events.Types> AvailableEvents => StaticAvailableEvents;

        internal override bool HasAlarmDetails => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Before decoding there is no set, so no alarms are created. After decoding, only the
            // events present in the set are touched, and other alarms in the collection are left
            // as they are.
            if (this.Value == null)
                return;

            foreach (var eType in this.Value)
            {
                var deviceEvent = collection.GetOrCreateAlarm(PrivateEventsConfiguration[eType]);
                deviceEvent.Occurred = true;
                deviceEvent.IsStored = true;
            }
        }

        public override ParameterBase[] GetParameters()
        {
            // Reports the raw ErrorCode, not the decoded set, so the parameter reflects the last
            // decode or encode.
            return new ParameterBase[]
            {
                new Numeric(AT.Models.Parameters.Types.Errors, ErrorCode)
            };
        }

        internal override bool HasInstantReadParameters => true;

        public override bool IsEvent => true;
    }
}
