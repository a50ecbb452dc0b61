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
    /// Max flow event base class.
    /// </summary>
    public abstract class MaxFlowEventBase : RegisterTEvent<EventData6>
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        private readonly sbyte _volumeDecimalPlaces;

        private readonly sbyte _flowDecimalPlaces;

        /// <summary>
        /// Gets the pulse type.
        /// </summary>
        /// <value>
        /// The pulse type.
        /// </value>
        protected abstract WaterMeterPulseTypes PulseType { get; }

        /// <summary>
        /// Gets Average Duration.
        /// </summary>
        /// <value>
        /// Average Duration.
        /// </value>
        protected abstract int AverageDurationPeriod { get; }

        /// <summary>
        /// Gets the volume unit.
        /// </summary>
        /// <value>
        /// The volume unit.
        /// </value>
        public abstract Units VolumeUnit { get; }

        /// <summary>
        /// Gets the maximum flow unit.
        /// </summary>
        /// <value>
        /// The max flow unit.
        /// </value>
        public abstract Units MaxFlowUnit { get; }

        /// <summary>
        /// Creates the value.
        /// </summary>
        /// <returns>new value</returns>
        protected override EventData6 CreateValue()
        {
            // Every decoded value takes the pulse type, units and decimal places of this register,
            // so subclasses set the scaling of the data.
            return new EventData6(
                PulseType,
                AverageDurationPeriod,
                VolumeUnit,
                MaxFlowUnit,
                _volumeDecimalPlaces,
                _flowDecimalPlaces);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxFlowEventBase"/> class.
        /// </summary>
        /// <param name="deviceDateTimeProvider">The device date time provider.</param>
        /// <param name="deviceEvents">
        /// The device events.
        /// </param>
        /// <param name="volumeDecimalPlaces">
        /// The volume decimal places.
        /// </param>
        /// <param name="flowDecimalPlaces">
        /// The flow decimal places.
        /// </param>
        internal MaxFlowEventBase(
            IDateTimeProvider deviceDateTimeProvider,
            IEventTypeConfigurationProvider deviceEvents,
            sbyte volumeDecimalPlaces,
            sbyte flowDecimalPlaces)
            : base(deviceDateTimeProvider)
        {
            // Alarm mapping needs the event configuration, so a null provider is rejected here
            // rather than failing later in SetAlarmDetails.
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            _deviceEvents = deviceEvents;
            _volumeDecimalPlaces = volumeDecimalPlaces;
            _flowDecimalPlaces = flowDecimalPlaces;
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
                // Eleven data bytes, one more than the low flow event record.
                return 11;
            }

            set
            {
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
            // A device without a valid clock raises a time fault even when no event value has been
            // read.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.TimeFault);
            }

            // No value has been decoded, so the only alarm added is the possible time fault.
            if (Value == null)
            {
                return;
            }

            // The alarm type is always continuous high flow, resolved through the device event
            // configuration.
            var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ContinuousHighFlow));
            alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            alarm.CheckFirstOccurenceStartDate = true;
            alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
            alarm.CheckLastOccurenceEndDate = true;
            alarm.Volume = Value.Volume;
            alarm.CheckVolume = true;
            // Count is cast to int, so a stored count above int.MaxValue would wrap.
            alarm.Count = (int)Value.Count;
            alarm.CheckCount = true;
        }
    }
}
