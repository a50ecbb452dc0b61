/*
 * Decodes the two-byte event word into a set of event types and back, and supplies the event
 * configuration that the duration, first-occurrence and count registers use to reach their alarm.
 * Decoding stores the raw word in ErrorCode, splits it into EventCodes and maps each code through
 * EventCodesToTypesMap; encoding runs the map in reverse. SetAlarmDetails marks each decoded type
 * as occurred and stored, and GetParameters exposes ErrorCode as a numeric parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DeviceEvents : Register<HashSet<Types>>, IEventTypeConfigurationProvider
	{
		/// <summary>
		/// Pairs each device event code with its model event type. OnEncode looks up the reverse
		/// direction, so each type must map back to a single code. The forward values also define
		/// AvailableEvents.
		/// </summary>
		internal static BidirectionalDictionary<EventCodes, Types> EventCodesToTypesMap =
			new BidirectionalDictionary<EventCodes, Types>
			{
				{EventCodes.MagneticField, Types.MagneticExposure},
				{EventCodes.LightExposure, Types.LightExposure},
				{EventCodes.DeviceRemoved, Types.DeviceRemoved},
				{EventCodes.NoFlow, Types.NoFlow},
				{EventCodes.MinFlow, Types.MinFlow},
				{EventCodes.MaxFlow, Types.MaxFlow},
				{EventCodes.ReverseFlow, Types.ReverseFlow},
				{EventCodes.Leakeage, Types.Leakeage},
				{EventCodes.LowBatteryState, Types.LowBatteryState},
				{EventCodes.WorkingDays, Types.WorkingDays},
				{EventCodes.DetectorsError, Types.DetectorsError},
				{EventCodes.ResetPor, Types.ResetPor},
				{EventCodes.ResetExtr, Types.ResetExtr},
				{EventCodes.ResetBor, Types.ResetBor},
				{EventCodes.ResetIwdg, Types.ResetIwdg}
			};

		/// <summary>
		/// Holds the alarm configuration for each event. The flow entries, NoFlow through Leakeage,
		/// also carry the device path "1.1"; the others have none.
		/// </summary>
		private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration = new EventsTypesCollection<EventCodes>
		{
			{EventCodes.MagneticField, new EventTypeDevicePathPair(Types.MagneticExposure)},
			{EventCodes.LightExposure, new EventTypeDevicePathPair(Types.LightExposure)},
			{EventCodes.DeviceRemoved, new EventTypeDevicePathPair(Types.DeviceRemoved)},
			{EventCodes.NoFlow, new EventTypeDevicePathPair(Types.NoFlow, "1.1")},
			{EventCodes.MinFlow, new EventTypeDevicePathPair(Types.MinFlow, "1.1")},
			{EventCodes.MaxFlow, new EventTypeDevicePathPair(Types.MaxFlow, "1.1")},
			{EventCodes.ReverseFlow, new EventTypeDevicePathPair(Types.ReverseFlow, "1.1")},
			{EventCodes.Leakeage, new EventTypeDevicePathPair(Types.Leakeage, "1.1")},
			{EventCodes.LowBatteryState, new EventTypeDevicePathPair(Types.LowBatteryState)},
			{EventCodes.WorkingDays, new EventTypeDevicePathPair(Types.WorkingDays)},
			{EventCodes.DetectorsError, new EventTypeDevicePathPair(Types.DetectorsError)},
			{EventCodes.ResetPor, new EventTypeDevicePathPair(Types.ResetPor)},
			{EventCodes.ResetExtr, new EventTypeDevicePathPair(Types.ResetExtr)},
			{EventCodes.ResetBor, new EventTypeDevicePathPair(Types.ResetBor)},
			{EventCodes.ResetIwdg, new EventTypeDevicePathPair(Types.ResetIwdg)}
		};

		/// <summary>
		/// Holds the raw event word from the last decode or encode. It starts at zero, which
		/// GetParameters reports until one of them runs.
		/// </summary>
		public ushort ErrorCode { get; private set; }

		public override byte Length { get { return 2; } set { } }

		public new HashSet<Types> Value
		{
			get { return base.Value; }
		}

		public override byte Number { get { return 23; } }

		public override bool IsReadOnly { get { return true; } }

		protected override HashSet<Types> OnDecode(byte[] data)
		{
			// The same true flag is passed when OnEncode writes the word back, which keeps the two
			// conversions symmetric.
			ErrorCode = BitConverterExtension.ToUInt16(data, 0, true);
			return new HashSet<Types>(
				EnumExtensionT<EventCodes>.GetValues(ErrorCode).Select(e => EventCodesToTypesMap.Forward[e])
				);
		}

		protected override byte[] OnEncode(HashSet<Types> value)
		{
			// The input is a HashSet, so each type, and with it each code, contributes only once
			// to the word.
			var codes = value.Select(e => EventCodesToTypesMap.Reverse[e]);
			ErrorCode = EnumExtensionT<EventCodes>.ToUInt16(codes);
			return BitConverterExtension.GetBytes(ErrorCode, true);
		}

		public bool IsAlarmSet(Types @event)
		{
			// Returns false while nothing has been decoded, because Value is then null.
			return Value != null && Value.Contains(@event);
		}

		/// <summary>
		/// This is an explicit implementation, so callers reach it only through
		/// IEventTypeConfigurationProvider, which is how the other registers get their alarm
		/// configuration.
		/// </summary>
		EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(Types key)
		{
			return PrivateEventsConfiguration[key];
		}

		internal static ICollection<Types> StaticAvailableEvents => EventCodesToTypesMap.Forward.Values;

		public IEnumerable<Types> AvailableEvents => StaticAvailableEvents;

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			if (Value == null)
				return;

			// Each decoded type gets its own alarm, so an empty set leaves the collection
			// unchanged.
			foreach (var eventType in Value)
			{
				var alarm = collection.GetOrCreateAlarm(PrivateEventsConfiguration[eventType]);
				alarm.Occurred = true;
				alarm.IsStored = true;
			}
		}

		public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[]
			{
				new Numeric(AT.Models.Parameters.Types.eventCode, ErrorCode)
			};
		}

		internal override bool HasInstantReadParameters => true;

		public override bool IsEvent { get { return true; } }
	}
}
