namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events
{
    using System;

    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Enums;
    using AT.Events;
    using AT.Models.Events;
    using AT.Models.Parameters;
    using AT.Communication.Registers;

    using Types = AT.Models.Events.Types;

    /// <summary>
    /// Min Flow Event Base.
    /// </summary>
    public abstract class MinFlowEventBase : RegisterTEvent<EventData4>
    {
        /// <summary>
        /// The device events.
        /// </summary>
        internal readonly IEventTypeConfigurationProvider DeviceEvents;

        private readonly sbyte _volumeDecimalPlaces;

        /// <summary>
        /// Gets the pulse type.
        /// </summary>
        /// <value>
        /// The pulse type.
        /// </value>
        protected abstract WaterMeterPulseTypes PulseType { get; }

        /// <summary>
        /// Gets the volume unit.
        /// </summary>
        /// <value>
        /// The volume unit.
        /// </value>
        public abstract Units VolumeUnit { get; }

        /// <summary>
        /// Creates the value.
        /// </summary>
        /// <returns>new value</returns>
        protected override EventData4 CreateValue()
        {
            // Low flow data has no flow unit or averaging period; it carries only the volume
            // scaling.
            return new EventData4(PulseType, VolumeUnit, _volumeDecimalPlaces);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MinFlowEventBase"/> class.
        /// </summary>
        /// <param name="deviceDateTimeProvider">
        /// The device date time provider.
        /// </param>
        /// <param name="deviceEvents">
        /// The device events.
        /// </param>
        /// <param name="volumeDecimalPlaces">
        /// The volume Decimal Places.
        /// </param>
        internal MinFlowEventBase(
            IDateTimeProvider deviceDateTimeProvider,
            IEventTypeConfigurationProvider deviceEvents,
            sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            // This field is internal rather than private so that code in the same assembly can
            // reach the event configuration.
            DeviceEvents = deviceEvents;
            _volumeDecimalPlaces = volumeDecimalPlaces;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                // Event records can only be read; they are never written back to the device.
                return true;
            }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                return 10;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>
        /// The type of the event.
        /// </value>
        protected virtual Types EventType
        {
            get
            {
                // This is virtual so that reverse flow and leakage subclasses can reuse the same
                // decoding and alarm mapping under another event type.
                return Types.ContinuousLowFlow;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is event.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is event; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEvent
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has alarm details.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has alarm details; otherwise, <c>false</c>.
        /// </value>
        internal override bool HasAlarmDetails
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Sets the alarm details.
        /// </summary>
        /// <param name="collection">
        /// The collection.
        /// </param>
        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // The time fault is added before the null value check, so it is raised even when there
            // is no event data.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.TimeFault);
            }

            if (Value == null)
            {
                return;
            }

            // The alarm kind comes from EventType, so subclasses only pick the type while the
            // dates, volume and count are filled in the same way.
            var alarm = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(EventType));
            alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            alarm.CheckFirstOccurenceStartDate = true;
            alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
            alarm.CheckLastOccurenceEndDate = true;
            alarm.Volume = Value.Volume;
            alarm.CheckVolume = true;
            alarm.Count = Value.Count;
            alarm.CheckCount = true;
        }
    }
}
