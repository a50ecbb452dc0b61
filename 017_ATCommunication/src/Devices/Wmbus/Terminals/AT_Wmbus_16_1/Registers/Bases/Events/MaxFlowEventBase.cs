/*
 * Base for an event register that decodes an 11-byte max-flow event record and copies its details
 * into the configured continuous high flow alarm. Subclasses supply the pulse type, averaging
 * period and units. The constructor supplies the decimal places and the event configuration
 * provider, which must not be null.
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
	public abstract class MaxFlowEventBase : RegisterTEvent<EventData6>
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;
		private readonly sbyte _volumeDecimalPlaces;
		private readonly sbyte _flowDecimalPlaces;
		protected abstract WaterMeterPulseTypes PulseType { get; }
		protected abstract int AverageDurationPeriod { get; }

 		#region RegisterTEvent<EventData6> Members

		/// <summary>
		/// Builds the value object from the subclass settings and the decimal places given to the
		/// constructor.
		/// </summary>
		protected override EventData6 CreateValue()
		{
			return new EventData6(PulseType, AverageDurationPeriod, VolumeUnit, MaxFlowUnit, _volumeDecimalPlaces, _flowDecimalPlaces);
		}

		#endregion
		
		#region Public properties
		
		public abstract Units VolumeUnit { get; }
		public abstract Units MaxFlowUnit { get; }
		
		#endregion

		internal MaxFlowEventBase(
			IDateTimeProvider deviceDateTimeProvider,
			IEventTypeConfigurationProvider deviceEvents,
			sbyte volumeDecimalPlaces,
			sbyte flowDecimalPlaces)
			: base(deviceDateTimeProvider)
		{
			// Checked here because SetAlarmDetails uses the provider to pick the alarm.
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			_deviceEvents = deviceEvents;
			_volumeDecimalPlaces = volumeDecimalPlaces;
			_flowDecimalPlaces = flowDecimalPlaces;
		}

		#region Overrides of Register

		[SuppressMessage("NDepend", "ND1705:DoNotOverloadOperatorsOnDifferentTypes", Justification = "Registry is has special setter")]
		public override byte Length
		{
			// Fixed at 11 bytes; the setter ignores assignments.
			get { return 11; }
			set { }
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
		/// A missing device clock adds ExpiredInvalidDateInDevice before the null check. That alarm
		/// is raised even when no event value was decoded. Without a value, no high flow details
		/// are written.
		/// </summary>
		internal override void SetAlarmDetails(EventsCollection collection)
		{
			if (!DeviceDateTimeProvider.DateAndTime.HasValue)
			{
				collection.GetOrCreateAlarm(Types.ExpiredInvalidDateInDevice);
			}

			if (Value == null) return;

			// Details are attached to the configured continuous high flow alarm. Every field is
			// written together with its Check flag.
			var eventDescriptor = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ContinuousHighFlow));
			eventDescriptor.FirstOccurenceStartDate = Value.FirstOccurence.Date;
			eventDescriptor.CheckFirstOccurenceStartDate = true;
			eventDescriptor.LastOccurenceEndDate = Value.LastOccurence.Date;
			eventDescriptor.CheckLastOccurenceEndDate = true;
			eventDescriptor.Volume = Value.Volume;
			eventDescriptor.CheckVolume = true;
			eventDescriptor.Count = (Int32) Value.Count;
			eventDescriptor.CheckCount = true;
		}

		#endregion
	}
}
