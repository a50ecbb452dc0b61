/*
 * Base for a read-only event register that decodes a 10-byte flow event record. It copies the
 * first and last occurrence, the volume and the count into an alarm. The alarm type comes from
 * EventType, which defaults to MinFlowAlarm and is overridden by derived bases. Subclasses also
 * supply the pulse type and the volume unit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Enums;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events
{
	public abstract class MinFlowEventBase : RegisterTEvent<EventData4>
	{
		/// <summary>
		/// Set to a non-null provider by the constructor; it resolves EventType to the configured
		/// alarm.
		/// </summary>
		internal readonly IEventTypeConfigurationProvider DeviceEvents;
		private readonly sbyte _volumeDecimalPlaces;
		protected abstract WaterMeterPulseTypes PulseType { get; }

		#region RegisterTEvent<EventData4> Members

		protected override EventData4 CreateValue()
		{
			return new EventData4(PulseType, VolumeUnit, _volumeDecimalPlaces);
		}

		#endregion

		#region Public properties

		public abstract Units VolumeUnit { get; }

		#endregion

		internal MinFlowEventBase(
			IDateTimeProvider deviceDateTimeProvider,
			IEventTypeConfigurationProvider deviceEvents,
			sbyte volumeDecimalPlaces)
			: base(deviceDateTimeProvider)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			DeviceEvents = deviceEvents;
			_volumeDecimalPlaces = volumeDecimalPlaces;
		}

		#region Overrides of Register

		[SuppressMessage("NDepend", "ND1705:DoNotOverloadOperatorsOnDifferentTypes", Justification = "Registry is has special setter")]
		public override byte Length
		{
			// Fixed at 10 bytes; assignments are ignored.
			get { return 10; }
			set { }
		}

		/// <summary>
		/// Because the register is read-only, SaveRegisters rejects a request to write it with
		/// AtRegisterIsReadOnlyException.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return true; }
		}

		protected virtual Types EventType
		{
			get
			{
				return Types.MinFlowAlarm;
			}
		}

		public override bool IsEvent
		{
			get { return true; }
		}

		#endregion

		#region IDeviceEventInfo Members

		internal override bool HasAlarmDetails
		{
			get { return true; }
		}

		/// <summary>
		/// The clock alarm is added even when no value was decoded. The details go to the alarm
		/// that EventType names.
		/// </summary>
		internal override void SetAlarmDetails(EventsCollection collection)
		{
			if (!DeviceDateTimeProvider.DateAndTime.HasValue)
			{
				collection.GetOrCreateAlarm(Types.ExpiredInvalidDateInDevice);
			}

			if (Value == null) return;

			var eventDescriptor = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(EventType));
			eventDescriptor.FirstOccurenceStartDate = Value.FirstOccurence.Date;
			eventDescriptor.CheckFirstOccurenceStartDate = true;
			eventDescriptor.LastOccurenceEndDate = Value.LastOccurence.Date;
			eventDescriptor.CheckLastOccurenceEndDate = true;
			eventDescriptor.Volume = Value.Volume;
			eventDescriptor.CheckVolume = true;
			eventDescriptor.Count = (Int32)Value.Count;
			eventDescriptor.CheckCount = true;
		}

		#endregion
	}
}
