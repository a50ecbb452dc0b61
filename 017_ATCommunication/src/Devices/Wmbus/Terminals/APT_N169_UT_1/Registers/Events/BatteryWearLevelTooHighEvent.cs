/*
 * Six-byte event register whose decoded EventData2 is reported as a BatteryWearHigh alarm with the
 * first occurrence date and the duration.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class BatteryWearLevelTooHighEvent : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common.WmbusRegisterEvent<AT.Communication.Devices.Wmbus.Terminals.Models.Events.EventData2>
    {

        #region data implementation methods
        /// <summary>
        /// A new EventData2 is created for every decode, so nothing carries over from one decode to
        /// the next.
        /// </summary>
        protected override EventData2 CreateValue()
        {
            return new EventData2();
        }
        #endregion

        internal BatteryWearLevelTooHighEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {

        }

        #region RegisterBase Members

        /// <summary>
        /// Size of the block the base OnEncode returns when this register is reset.
        /// </summary>
        public override byte Length
        {
            get { return 6; }
        }

        public override byte Number
        {
            get { return 92; }
        }

        #endregion

        protected override Types? EventType
        {
            get { return AT.Models.Events.Types.BatteryWearHigh; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        internal override void SetEventDetails(Event @event)
        {
            if (this.Value == null)
            {
                return;
            }

            // Only the first-occurrence start date and the duration are filled in, each with its
            // Check flag set. The end date and the count are left as they are.
            @event.FirstOccurenceStartDate = this.Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;
            @event.Duration = this.Value.Duration;
            @event.CheckDuration = true;
        }
    }
}
