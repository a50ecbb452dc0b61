/*
 * Event register 0x48 that carries the device's error flags as a 24-bit device-specific binary
 * field and turns them into generic event types. A bidirectional map ties each of nine device
 * event codes to one event type. Decoding uses the map forward to name the set flags, and encoding
 * uses it in reverse to rebuild them. A second table holds the same codes with their alarm
 * configuration. Available events, alarm details and per-type configuration come from that table.
 * A reset writes a newly constructed event value.
 */
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Collections.Dictionaries;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Parameters;
using AC=AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1;
using EventTypes=AT.Models.Events.Types;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class DeviceEvents : WmbusRegister<AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.DeviceEvents>,
	IEventTypeConfigurationProvider, IResetableRegister
	{
		public override bool IsEvent
		{
			get { return true; }
		}

		internal DeviceEvents()
		{
		}

		internal override ValueTypes ValueType
		{
			get { return ValueTypes.ErrorFlagsBinary; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_24_BIT_INTEGER; }
		}

		internal override VIF_CODES VifCode
	    {
		    get { return VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC; }
	    }

		public override byte Number
		{
			get { return 0x48; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Holds the same code-to-type pairs as PrivateEventsConfiguration, so a change to one
		/// table needs the same change in the other to keep decoding and alarm reporting in step.
		/// </summary>
		internal static BidirectionalDictionary<AC.Registers.Data.EventCodes, EventTypes> EventCodesToTypesMap = new BidirectionalDictionary<AC.Registers.Data.EventCodes, EventTypes>
		{
			{AC.Registers.Data.EventCodes.Event1, EventTypes.Other1},
			{AC.Registers.Data.EventCodes.Event2, EventTypes.Other2},
			{AC.Registers.Data.EventCodes.Event3, EventTypes.Other3},
			{AC.Registers.Data.EventCodes.Event4, EventTypes.Other4},
			{AC.Registers.Data.EventCodes.ProcessorReset, EventTypes.DeviceClearedOrChanged},
			{AC.Registers.Data.EventCodes.LowBatteryVoltage, EventTypes.BatteryLow},
			{AC.Registers.Data.EventCodes.WorkingTimeExceedBatteryLife, EventTypes.BatteryEol},
			{AC.Registers.Data.EventCodes.BatteryPowerOverflow, EventTypes.BatteryPerformance},
			{AC.Registers.Data.EventCodes.DeviceConfigurationChange, EventTypes.ConfigurationModified},
		};

		/// <summary>
		/// The four generic events are given the device path "1"; the other five pairs are built
		/// without a path argument.
		/// </summary>
		static readonly EventsTypesCollection<AC.Registers.Data.EventCodes> PrivateEventsConfiguration = new EventsTypesCollection<AC.Registers.Data.EventCodes>
			{
				{AC.Registers.Data.EventCodes.Event1, new EventTypeDevicePathPair(EventTypes.Other1, "1")},
				{AC.Registers.Data.EventCodes.Event2, new EventTypeDevicePathPair(EventTypes.Other2, "1")},
				{AC.Registers.Data.EventCodes.Event3, new EventTypeDevicePathPair(EventTypes.Other3, "1")},
				{AC.Registers.Data.EventCodes.Event4, new EventTypeDevicePathPair(EventTypes.Other4, "1")},
				{AC.Registers.Data.EventCodes.ProcessorReset, new EventTypeDevicePathPair(EventTypes.DeviceClearedOrChanged)},
				{AC.Registers.Data.EventCodes.LowBatteryVoltage, new EventTypeDevicePathPair(EventTypes.BatteryLow)},
				{AC.Registers.Data.EventCodes.WorkingTimeExceedBatteryLife, new EventTypeDevicePathPair(EventTypes.BatteryEol)},
				{AC.Registers.Data.EventCodes.BatteryPowerOverflow, new EventTypeDevicePathPair(EventTypes.BatteryPerformance)},
				{AC.Registers.Data.EventCodes.DeviceConfigurationChange, new EventTypeDevicePathPair(EventTypes.ConfigurationModified)},
			};

		/// <summary>
		/// Stored events cover all nine configured types, while current events are limited to the
		/// four generic ones below.
		/// </summary>
		internal static readonly ICollection<EventTypes> StaticAvailableStoredEvents = PrivateEventsConfiguration.Values.Select(v => v.Type).ToArray();
		internal static readonly ICollection<EventTypes> StaticAvailableCurrentEvents = new[] { EventTypes.Other1, EventTypes.Other2, EventTypes.Other3, EventTypes.Other4 };

		public IEnumerable<EventTypes> AvailableStoredEvents { get { return StaticAvailableStoredEvents; } }
		public IEnumerable<EventTypes> AvailableCurrentEvents { get { return StaticAvailableCurrentEvents; } }

		EventTypeDevicePathPair IEventTypeConfigurationProvider.EventConfiguration(EventTypes key)
		{
			return PrivateEventsConfiguration[key];
		}

		public override bool CanBeSaved
		{
			get { return false; }
		}

		public override bool CanBeRead
		{
			get { return true; }
		}

		public override bool CanBeReset
		{
			get { return true; }
		}

		public override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.DeviceEvents OnDecode(Parameter parameter)
		{
			var deviceEvents = new AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.DeviceEvents();
			// Each code found in the raw flags is translated to its event type through the forward
			// map.
			deviceEvents.Decode<AC.Registers.Data.EventCodes>(
				parameter.Data,
				(e) =>
				{
					return EventCodesToTypesMap.Forward[e];
				});
			return deviceEvents;
		}

		protected override byte[] OnEncode(AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.DeviceEvents value)
		{
			// The reverse map turns each event type back into its device code; the bytes are
			// resized to four and read as a 16-bit integer, with the flag argument true.
			var toEncode = BitConverterExtension.ToInt16(value.Encode((e)=>EventCodesToTypesMap.Reverse[e]).Resize(4), 0, true);
			Parameter.Encode(toEncode);
			return Parameter.Data;
		}

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// Without a decoded value nothing is added, and alarms already in the collection stay
			// as they are.
			if (Value == null)
			{
				return;
			}
			foreach(var pair in PrivateEventsConfiguration)
			{
				var value = pair.Value;
				bool currentStatus = Value.IsCurrentEventSet(value.Type);
				bool storedStatus = Value.IsStoredEventSet(value.Type);
				// Example: BatteryLow set as stored but not current yields IsCurrent false,
				// IsStored true, Occurred true; an event with neither flag leaves any existing
				// alarm untouched.
				if (currentStatus || storedStatus)
				{
					var alarm = collection.GetOrCreateAlarm(value);
					alarm.IsCurrent = currentStatus;
					alarm.IsStored = storedStatus;
					alarm.Occurred = true;
				}
			}
		}

		
		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			// Stored and current flags are merged by bitwise OR: stored 0b0101 with current 0b0011
			// gives 0b0111, reported as 7.
			return new AT.Models.Parameters.ParameterBase[] { new Numeric(AT.Models.Parameters.Types.HighFrequencyEvents, (decimal)(Value.Stored | Value.Current)) };
		}

		void IResetableRegister.Encode()
		{
			// A reset is an ordinary encode of a newly constructed event value.
			Encode(new AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.DeviceEvents());
		}

		internal override bool HasAlarmDetails
		{
			get { return true;}
		}
		
	}
}
