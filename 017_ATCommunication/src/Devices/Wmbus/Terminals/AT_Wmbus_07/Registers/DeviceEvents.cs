/*
 * Decodes the two-byte device status word into a set of event types and back. It also serves as
 * the event-configuration provider that this terminal's alarm detail registers use. Each set bit
 * of the word is matched to an EventCodes value and translated through EventCodesToTypesMap. When
 * alarm details are collected, each resulting type is raised as an occurred alarm. The raw word is
 * kept in ErrorCode, which both decode and encode update and which IsAlarmSet and GetParameters
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Rejestr stanu urządzenia (tryb: read-only).</summary>
    public class DeviceEvents : Register<HashSet<AT.Models.Events.Types>>, IEventTypeConfigurationProvider
    {
        /// <summary>Raw event state. <see cref="EventCodes"/> values occurrence is marked by 1 on exact bit. </summary>
        public ushort ErrorCode { get; private set; }

        /// <summary>Length of DATA bytes.</summary>
        public override byte Length
        {
            // Always two bytes; the setter ignores any value, so the length cannot be changed.
            get { return 2; }
            set { } // ReSharper disable once RedundantJumpStatement
        }

        /// <summary>Rejestru numer.</summary>
        public override byte Number => 0x17;

        ///<summary>True if register interface is read-only; otherwise false.</summary>
        public override bool IsReadOnly => true;

        //IEventTypeConfigurationProvider implementations

        #region Overrides of Register<HashSet<Events.Types>>

        protected override HashSet<AT.Models.Events.Types> OnDecode(byte[] data)
        {
            // The word is read from offset 0 with the byte-order flag set to true. Encoding passes
            // the same flag, so both directions use one byte order.
            ErrorCode = BitConverterExtension.ToUInt16(data, 0, true);
            // Every code found in the word must have an entry in EventCodesToTypesMap. For
            // example, a word with three mapped bits set decodes to a set of three event types.
            return new HashSet<AT.Models.Events.Types>(EnumExtensionT<EventCodes>.GetValues(ErrorCode)
                                                                       .Select(e => EventCodesToTypesMap.Forward[e]));
        }

        protected override byte[] OnEncode(HashSet<AT.Models.Events.Types> value)
        {
            // Each event type is mapped back through the reverse side of the map, so only types
            // listed there can be encoded. A null set fails inside Select.
            var set = value.Select(e => EventCodesToTypesMap.Reverse[e]);
            // ErrorCode is overwritten here as well, so it reflects the last value encoded or
            // decoded.
            ErrorCode = EnumExtensionT<EventCodes>.ToUInt16(set);
            return ErrorCode.GetBytes(true);
        }

        #endregion

        #region Events management fields, properties & methods

        /// <summary>
        /// Two-way link between status codes and event types. It lists the same 15 codes as
        /// PrivateEventsConfiguration, and both must change together because SetAlarmDetails looks
        /// up every decoded type in that configuration.
        /// </summary>
        internal static BidirectionalDictionary<EventCodes, AT.Models.Events.Types> EventCodesToTypesMap =
            new BidirectionalDictionary<EventCodes, AT.Models.Events.Types>
            {
                {EventCodes.ReverseFlow, AT.Models.Events.Types.AlarmBackflow},
                {EventCodes.MaxFlow, AT.Models.Events.Types.AlarmFlowMax},
                {EventCodes.Leakeage, AT.Models.Events.Types.AlarmLeak},
                {EventCodes.DeviceRemoved, AT.Models.Events.Types.AlarmRemove},
                {EventCodes.MagneticField, AT.Models.Events.Types.AlarmMagnet},
                {EventCodes.WorkingTimeExceedBatteryLife, AT.Models.Events.Types.AlarmExceedWorkingTime},
                {EventCodes.DetectorsError12, AT.Models.Events.Types.AlarmDetector12Duration},
                {EventCodes.DetectorsError3, AT.Models.Events.Types.AlarmDetector3Duration},
                {EventCodes.ResetPor, AT.Models.Events.Types.AlarmDevicePowerUp},
                {EventCodes.ResetExtr, AT.Models.Events.Types.AlarmDeviceResetByWatchdog},
                {EventCodes.ResetBor, AT.Models.Events.Types.AlarmBrownoutReset},
                {EventCodes.ResetIwdg, AT.Models.Events.Types.AlarmIndependentWatchdogReset},
                {EventCodes.LowBatteryState, AT.Models.Events.Types.AlarmLowBatteryState},
                {EventCodes.MinFlow, AT.Models.Events.Types.AlarmFlowMin},
                {EventCodes.StateOmission, AT.Models.Events.Types.AlarmStateOmission},
            };

        /// <summary>Konfiguracje zdarzeń (wzajemna zgodność <see cref="EventCodes"/> i <see cref="AT.Models.Events.Types"/></summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration =
            new EventsTypesCollection<EventCodes>
            {
                {EventCodes.ReverseFlow, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmBackflow, "1.1")},
                {EventCodes.MaxFlow, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmFlowMax, "1.1")},
                {EventCodes.Leakeage, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmLeak, "1.1")},
                {EventCodes.DeviceRemoved, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmRemove, null)},
                {EventCodes.MagneticField, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmMagnet, null)},
                {EventCodes.WorkingTimeExceedBatteryLife, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmExceedWorkingTime, null)},
                {EventCodes.DetectorsError12, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmDetector12Duration, null)},
                {EventCodes.DetectorsError3, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmDetector3Duration, null)},
                {EventCodes.ResetPor, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmDevicePowerUp, null)},
                {EventCodes.ResetExtr, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmDeviceResetByWatchdog, null)},
                {EventCodes.ResetBor, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmBrownoutReset, null)},
                {EventCodes.ResetIwdg, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmIndependentWatchdogReset, null)},
                {EventCodes.LowBatteryState, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmLowBatteryState, null)},
                {EventCodes.MinFlow, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmFlowMin, "1.1")},
                {EventCodes.StateOmission, new EventTypeDevicePathPair(AT.Models.Events.Types.AlarmStateOmission, null)},
            };

        /// <summary>
        /// The forward values of the map are the event types this terminal can report.
        /// Device.OnGetAvailableEvents returns this collection, so a new map entry extends that
        /// list.
        /// </summary>
        internal static ICollection<AT.Models.Events.Types> StaticAvailableEvents => EventCodesToTypesMap.Forward.Values;

        /// <summary>Lista dostepnych (mozliwych do wygenerowania) zdarzen</summary>
        public IEnumerable<AT.Models.Events.Types> AvailableEvents => StaticAvailableEvents;

        /// <summary>
        /// Explicit implementation that detail registers such as Det12Duration and LossSumMinus
        /// call to fetch the configuration of an event type. The flow-related entries carry the
        /// path 1.1 and the rest carry null.
        /// </summary>
        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(AT.Models.Events.Types key)
            => PrivateEventsConfiguration[key];

        /// <summary>
        /// Tests the bit in the stored ErrorCode, so the answer depends on the last decode or
        /// encode.
        /// </summary>
        internal bool IsAlarmSet(EventCodes alarm)
            => EnumExtensionT<EventCodes>.IsSet(alarm, ErrorCode);

        #endregion
        #region Overrides of AlarmRegister

        internal override bool HasAlarmDetails => true;

        /// <summary>Specifies whether this register is event (has own <see cref="Events.Event"/>).</summary>
        public override bool IsEvent => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Nothing decoded yet means no alarms to raise.
            if (Value == null)
                return;

            foreach (var al in Value)
            {
                // GetOrCreateAlarm returns the shared alarm, so durations, dates and volumes added
                // by other registers end up on the same object flagged here as occurred and
                // stored.
                var ev = collection.GetOrCreateAlarm(PrivateEventsConfiguration[al]);
                ev.Occurred = true;
                ev.IsStored = true;
            }
        }
        #endregion
        #region Implementation of ParameterProvider

        /// <summary>Pobiera parametry (wartosci mierzone).</summary>
        public override ParameterBase[] GetParameters()
            => new ParameterBase[] {new Numeric(AT.Models.Parameters.Types.ErrorCode, ErrorCode, null)};

        #endregion
        #region Implementation of IInstantReadable

        /// <summary>
        /// Marks this register as offering instant-read parameters; GetParameters exposes the raw
        /// ErrorCode as one numeric value.
        /// </summary>
        internal override bool HasInstantReadParameters => true;
        #endregion
    }
}
