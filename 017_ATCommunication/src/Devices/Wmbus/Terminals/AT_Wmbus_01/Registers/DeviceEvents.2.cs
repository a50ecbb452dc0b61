/*
 * Decodes a read-only two-byte event register, number 23, into the set of event types whose bits
 * are set. It turns that set into alarm entries and a numeric bitmap parameter. Both decoding and
 * encoding keep the raw 16-bit word in ErrorCode, and IsAlarmSet and GetParameters read it from
 * there. EventCodesToTypesMap converts codes to types in both directions, while
 * PrivateEventsConfiguration adds a device path for each event. Both tables list the same fourteen
 * codes and must be kept in step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    ///<summary>
    ///Provides information about device`s events.
    ///</summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Tylko zdarzenia.")]
    public class DeviceEvents : Register<HashSet<Types>>, IEventTypeConfigurationProvider
    {
        /// <summary>
        /// Holds the raw bitmap from the last decode or encode; it stays zero until one of them
        /// runs.
        /// </summary>
        public ushort ErrorCode { get; private set; }

        public override byte Length
        {
            get
            {
                return 2;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get { return 23; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        ///<summary>
        ///Events bitmap converter between <see cref = "EventCodes" /> and <see cref = "Types" /> values.
        ///</summary>
        internal static BidirectionalDictionary<EventCodes, Types> EventCodesToTypesMap = new BidirectionalDictionary<EventCodes, Types>
		{
			{EventCodes.MagneticField, Types.BITMAP_MAGNETIC_FIELD},
			{EventCodes.DeviceRemoved, Types.BITMAP_DEVICE_REMOVED},
			{EventCodes.MaxFlow, Types.BITMAP_MAX_FLOW},
			{EventCodes.ReverseFlow, Types.BITMAP_REVERSE_FLOW},
			{EventCodes.LowBatteryState, Types.BITMAP_LOW_BATTERY_STATE},
			{EventCodes.WorkingDays, Types.BITMAP_WORKING_DAYS},
			{EventCodes.ResetPor, Types.BITMAP_RESET_POR},
			{EventCodes.ResetExtr, Types.BITMAP_RESET_EXTR},
			{EventCodes.ResetBor, Types.BITMAP_RESET_BOR},
			{EventCodes.ResetIwdg, Types.BITMAP_RESET_IWDG},
			{EventCodes.Leakeage, Types.BITMAP_LEAKEAGE},
			{EventCodes.StateOmission, Types.BITMAP_STATE_OMISSION},
			{EventCodes.DetectorsError12, Types.BITMAP_DETECTORS_ERROR_1_2},
			{EventCodes.DetectorsError3, Types.BITMAP_DETECTORS_ERROR_3},
		};

        /// <summary>
        /// Gives each code the alarm's event type and device path. Only MaxFlow, ReverseFlow and
        /// Leakeage carry the path 1.1; the rest have null. SetAlarmDetails looks up every decoded
        /// type here, so each type in the code map needs an entry in this table too.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration = new EventsTypesCollection<EventCodes>
		{
			{EventCodes.MagneticField, new EventTypeDevicePathPair(Types.BITMAP_MAGNETIC_FIELD, null)},
			{EventCodes.DeviceRemoved, new EventTypeDevicePathPair(Types.BITMAP_DEVICE_REMOVED, null)},
			{EventCodes.MaxFlow, new EventTypeDevicePathPair(Types.BITMAP_MAX_FLOW, "1.1")},
			{EventCodes.ReverseFlow, new EventTypeDevicePathPair(Types.BITMAP_REVERSE_FLOW, "1.1")},
			{EventCodes.LowBatteryState, new EventTypeDevicePathPair(Types.BITMAP_LOW_BATTERY_STATE, null)},
			{EventCodes.WorkingDays, new EventTypeDevicePathPair(Types.BITMAP_WORKING_DAYS, null)},
			{EventCodes.ResetPor, new EventTypeDevicePathPair(Types.BITMAP_RESET_POR, null)},
			{EventCodes.ResetExtr, new EventTypeDevicePathPair(Types.BITMAP_RESET_EXTR, null)},
			{EventCodes.ResetBor, new EventTypeDevicePathPair(Types.BITMAP_RESET_BOR, null)},
			{EventCodes.ResetIwdg, new EventTypeDevicePathPair(Types.BITMAP_RESET_IWDG, null)},
			{EventCodes.Leakeage, new EventTypeDevicePathPair(Types.BITMAP_LEAKEAGE, "1.1")},
			{EventCodes.StateOmission, new EventTypeDevicePathPair(Types.BITMAP_STATE_OMISSION, null)},
			{EventCodes.DetectorsError12, new EventTypeDevicePathPair(Types.BITMAP_DETECTORS_ERROR_1_2, null)},
			{EventCodes.DetectorsError3, new EventTypeDevicePathPair(Types.BITMAP_DETECTORS_ERROR_3, null)},
		};

        /// <summary>
        /// Returns the fourteen types of the code map; Device.OnGetAvailableEvents reports this
        /// same collection.
        /// </summary>
        internal static ICollection<Types> StaticAvailableEvents
        {
            get { return EventCodesToTypesMap.Forward.Values; }
        }

        public IEnumerable<Types> AvailableEvents
        {
            get { return StaticAvailableEvents; }
        }

        ///<summary>
        ///Determines whether the register is an event. If true, then <see cref = "Events.Event" /> class with <see cref = "global::AT.Models.Events.Types.Type" /> will be created.
        ///</summary>
        public override bool IsEvent
        {
            get { return true; }
        }

        internal override bool HasAlarmDetails { get { return true; } }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // With no decoded value there are no alarms to add.
            if (Value == null)
                return;

            foreach (var type in Value)
            {
                // Fetches or creates the configured alarm for each set event, then marks it as
                // occurred and stored.
                var alarm = collection.GetOrCreateAlarm(PrivateEventsConfiguration[type]);

                alarm.Occurred = true;
                alarm.IsStored = true;
            }
        }

        public override ParameterBase[] GetParameters()
        {
            // Exposes the whole raw bitmap as a single BITMAP_STATE number rather than as separate
            // flags for each event.
            return new ParameterBase[]
			{
				new Numeric(global::AT.Models.Parameters.Types.BITMAP_STATE, ErrorCode)
			};
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }
        protected override HashSet<Types> OnDecode(byte[] data)
        {
            // Reads two bytes from offset 0; OnEncode passes the same true flag to
            // BitConverterExtension, so the two directions agree on the byte layout.
            ErrorCode = BitConverterExtension.ToUInt16(data, 0, true);

            // Each EventCodes value that GetValues finds in the word is converted to its type
            // through the forward map.
            return new HashSet<Types>(EnumExtensionT<EventCodes>.GetValues(ErrorCode).Select(e => EventCodesToTypesMap.Forward[e]));
        }

        protected override byte[] OnEncode(HashSet<Types> value)
        {
            // The reverse lookup turns each type back into its code, and the codes are combined
            // into one word, which is also stored in ErrorCode.
            var flags = value.Select(e => EventCodesToTypesMap.Reverse[e]);
            ErrorCode = EnumExtensionT<EventCodes>.ToUInt16(flags);

            return BitConverterExtension.GetBytes(ErrorCode, true);
        }

        ///<summary>
        ///Checks whether alarm is set.
        ///</summary>
        ///<param name = "alarm"><see cref = "EventCodes" /> alarm.</param>
        ///<returns>True if alarm is set, otherwise false.</returns>
        internal bool IsAlarmSet(EventCodes alarm)
        {
            // Tests the stored ErrorCode, so the answer reflects the last decode or encode rather
            // than Value.
            return EnumExtensionT<EventCodes>.IsSet(alarm, this.ErrorCode);
        }

        #region IEventTypeConfigurationProvider

        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(Types key)
        {
            // Explicit interface form of the same lookup that SetAlarmDetails uses.
            return PrivateEventsConfiguration[key];
        }

        #endregion
    }
}
