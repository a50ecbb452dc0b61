/*
 * Turns the meter's read-only 16-bit event word into a set of event types and back, and feeds
 * those types into alarm records. OnDecode keeps the raw word in ErrorCode and maps each code that
 * GetValues yields to a type through EventCodesToTypesMap. OnEncode runs the reverse map and
 * rebuilds the word. SetAlarmDetails then looks up each decoded type in PrivateEventsConfiguration
 * to get or create its alarm. ErrorCode also backs IsAlarmSet and the Event parameter.
 */
using AT.Models;
using Apt.Utils.Collections.Dictionaries;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Events;
using Apt.Utils.Conversion;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers.Data;
using Apt.Utils;
using AT.Communication.Registers;
using Types = AT.Models.Events.Types;
using Parameters = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class DeviceEvents : Register<HashSet<Types>>, IEventTypeConfigurationProvider
    {
        /// <summary>
        /// Two-way map between device event codes and model event types. The Forward side drives
        /// decoding and the Reverse side drives encoding. Its values are the list of events the
        /// register can report.
        /// </summary>
        internal static BidirectionalDictionary<EventCodes, Types> EventCodesToTypesMap = new BidirectionalDictionary<EventCodes, Types>
        {            
            { EventCodes.MagneticField , Types.FraudMagnet },
            { EventCodes.DeviceRemoved , Types.FraudUncover },
            { EventCodes.MaxFlow , Types.FindLeakageCycling },
            { EventCodes.ReverseFlow , Types.BackFlow },
            { EventCodes.LowBatteryState , Types.LowBatteryState },
            
            { EventCodes.WorkingDays , Types.DeviceWorkingDays },
            { EventCodes.ResetPor , Types.DeviceResetPor },
            { EventCodes.ResetExtr , Types.DeviceResetExtr },
            { EventCodes.ResetBor , Types.DeviceResetBor },
            { EventCodes.ResetIwdg , Types.DeviceResetIwdg },

            { EventCodes.Leakeage, Types.DeviceLeakage},
            { EventCodes.StateOmission , Types.DeviceStateOmission},
            { EventCodes.DetectorsError12 , Types.DeviceDetectorsError12},
            { EventCodes.DetectorsError3 , Types.DeviceDetectorsError3},
        };

        /// <summary>
        /// Gives each event type its alarm configuration, keyed by single-bit codes. Three
        /// flow-related types carry the path "1.1", while the others pass null.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration = new EventsTypesCollection<EventCodes>
        {
            { (EventCodes)(ushort)2, new EventTypeDevicePathPair(Types.FindLeakageCycling, "1.1") },
            { (EventCodes)(ushort)1, new EventTypeDevicePathPair(Types.BackFlow, "1.1") },
            { (EventCodes)(ushort)32, new EventTypeDevicePathPair(Types.FraudMagnet, null) },
            { (EventCodes)(ushort)16, new EventTypeDevicePathPair(Types.FraudUncover, null) },
            { (EventCodes)(ushort)8192, new EventTypeDevicePathPair(Types.LowBatteryState, null) },
            { (EventCodes)(ushort)64, new EventTypeDevicePathPair(Types.DeviceWorkingDays, null) },
            { (EventCodes)(ushort)512, new EventTypeDevicePathPair(Types.DeviceResetPor, null) },
            { (EventCodes)(ushort)1024, new EventTypeDevicePathPair(Types.DeviceResetExtr, null) },
            { (EventCodes)(ushort)2048, new EventTypeDevicePathPair(Types.DeviceResetBor, null) },
            { (EventCodes)(ushort)4096, new EventTypeDevicePathPair(Types.DeviceResetIwdg, null) },
            { (EventCodes)(ushort)4, new EventTypeDevicePathPair(Types.DeviceLeakage, "1.1") },
            { (EventCodes)(ushort)8, new EventTypeDevicePathPair(Types.DeviceStateOmission, null) },
            { (EventCodes)(ushort)128, new EventTypeDevicePathPair(Types.DeviceDetectorsError12, null) },
            { (EventCodes)(ushort)256, new EventTypeDevicePathPair(Types.DeviceDetectorsError3, null) },
        };
        /// <summary>
        /// Holds the last decoded or encoded raw word, and stays 0 until one of them runs.
        /// </summary>
        public ushort ErrorCode { get; private set; }

        public override byte Length
        {
            get { return 2; }
            set { }
        }

        public override byte Number { get { return 0x17; } }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override HashSet<Types> OnDecode(byte[] data)
        {
            // The raw word is kept before mapping, so IsAlarmSet and GetParameters see the bits
            // exactly as they were received.
            ErrorCode = data.ToUInt16(0, true);
            return new HashSet<Types>(EnumExtensionT<EventCodes>
                .GetValues(ErrorCode).Select( (e) => { return EventCodesToTypesMap.Forward[e]; }));
        }

        protected override byte[] OnEncode(HashSet<Types> value)
        {
            // Each type is turned back into its code, and ToUInt16 merges the codes into one word,
            // which is also stored in ErrorCode.
            var errors = value.Select((e) => { return EventCodesToTypesMap.Reverse[e]; });
            ErrorCode = (ushort)EnumExtensionT<EventCodes>.ToUInt16(errors);
            return BitConverterExtension.GetBytes(ErrorCode, true);
        }

        internal bool IsAlarmSet(EventCodes alarm)
        {
            // Tests the code against ErrorCode rather than Value, so the answer follows the last
            // decode or encode.
            return EnumExtensionT<EventCodes>.IsSet(alarm, ErrorCode);
        }

        EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(Types key)
        {
            return PrivateEventsConfiguration[key];
        }

        internal static ICollection<Types> StaticAvailableEvents
        {
            get
            {
                // These are the 14 types in the forward map, which is every type a decode can
                // produce.
                return EventCodesToTypesMap.Forward.Values;
            }
        }

        public IEnumerable<Types> AvailableEvents
        {
            get
            {
                return StaticAvailableEvents;
            }
        }

        public override bool IsEvent => true;

        internal override bool HasAlarmDetails
        {
            get
            {
                return true;
            }
        }                      

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Value stays null until the register holds a value, and in that case no alarm is
            // touched.
            if (Value == null)
            {
                return;
            }

            foreach (Types error in Value)
            {
                // Each decoded type is marked as both occurred and stored. Types absent from Value
                // are left as they are in the collection.
                var alarm = collection.GetOrCreateAlarm(PrivateEventsConfiguration[error]);
                alarm.Occurred = true;
                alarm.IsStored = true;
            }
        }

		public override ParameterBase[] GetParameters()
		{
			// Publishes the raw word, not the decoded set, as the Event parameter.
			return new ParameterBase[]
			{
				new Numeric(Parameters.Event, ErrorCode, null)
			};
		}

		internal override bool HasInstantReadParameters
		{
			get
			{
				return true;
			}
		}
	}
}
