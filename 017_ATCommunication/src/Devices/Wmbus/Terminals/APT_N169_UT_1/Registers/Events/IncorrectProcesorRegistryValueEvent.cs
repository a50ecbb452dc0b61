/*
 * Binds event register 0x5D, with a 10-byte payload, to the IncorrectProcesorRegistryValue decoder
 * and maps it to the IncorrectValueInCpuRegister event type. CreateValue hands the base class a
 * fresh decoder object. SetEventDetails copies the decoded first and last occurrence dates onto
 * the event and sets the check flag for each.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Events;
using AT.Models.Parameters;
using AT.Models.Events;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class IncorrectProcesorRegistryValueEvent : WmbusRegisterEvent<IncorrectProcesorRegistryValue>
    {
        protected override IncorrectProcesorRegistryValue CreateValue()
        {
            return new IncorrectProcesorRegistryValue();
        }

        internal IncorrectProcesorRegistryValueEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider) : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length
        {
            get
            {
                // Matches the decoder, which reads indexes 0 to 9.
                return 10;
            }
        }

        public override byte Number
        {
            get
            {
                return 0x5D;
            }
        }

        /// <summary>
        /// Value must already be decoded, since its clock stamps are read here. The count, register
        /// address and register value are not copied onto the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;
            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;
        }

        protected override Types? EventType
        {
            get { return Types.IncorrectValueInCpuRegister; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }
    }
}
