namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events
{
    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Events;
    using AT.Models.Events;

    /// <summary>
    /// Water Leakage Event Base.
    /// </summary>
    public abstract class WaterLeakageEventBase : MinFlowEventBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WaterLeakageEventBase"/> class.
        /// </summary>
        /// <param name="deviceDateTimeProvider">
        /// The device Date Time Provider.
        /// </param>
        /// <param name="deviceEvents">
        /// The device Events.
        /// </param>
        /// <param name="volumeDecimalPlaces">
        /// The volume Decimal Places.
        /// </param>
        internal WaterLeakageEventBase(
            IDateTimeProvider deviceDateTimeProvider,
            IEventTypeConfigurationProvider deviceEvents,
            sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
        {
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>
        /// The type of the event.
        /// </value>
        protected override Types EventType
        {
            get
            {
                // The leakage record has the same layout and alarm fields as low flow; only the
                // reported alarm type differs.
                return Types.WaterLeakage;
            }
        }
    }
}
