/*
 * Twelve-byte event register whose decoded DeviceConfigurationChange is reported as a
 * DeviceConfigurationChangeRegister alarm. The alarm gets an end date taken from LastOccurence3
 * and a count equal to the sum of three counters.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class DeviceConfigurationChangeEvent : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common.WmbusRegisterEvent<AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.DeviceConfigurationChange>
    {
        #region data implementation methods
        protected override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.DeviceConfigurationChange CreateValue()
        {
            return new Data.DeviceConfigurationChange();
        }
        #endregion

        internal DeviceConfigurationChangeEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {

        }

        #region ResetableRegister Members

        public override byte Length
        {
            get { return 12; }
        }

        public override byte Number
        {
            get { return 95; }
        }

        /// <summary>
        /// CanBeSaved is false in the base, so turning reset off makes IsReadOnly true; unlike the
        /// other event registers, this one cannot be reset.
        /// </summary>
        public override bool CanBeReset
        {
            get { return false; }
        }

        #endregion

        protected override Types? EventType
        {
            get { return AT.Models.Events.Types.DeviceConfigurationChangeRegister; }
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

            // Only LastOccurence3 supplies the end date; the other occurrences are not read.
            @event.LastOccurenceEndDate = this.Value.LastOccurence3.Date;
            @event.CheckLastOccurenceEndDate = true;
            // The count is the sum of the three counters, so 2, 0 and 5 give 7. No Check flag is
            // set for the count.
            @event.Count = this.Value.Count1 + this.Value.Count2 + this.Value.Count3;
        }
    }
}
