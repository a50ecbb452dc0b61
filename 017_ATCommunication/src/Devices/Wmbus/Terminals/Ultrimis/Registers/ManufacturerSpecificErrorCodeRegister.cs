/*
 * Translates one of the three Ultrimis manufacturer-specific error-code registers into alarm
 * events. Each flag of the register's EventFlags value is tested in turn. Every set flag marks the
 * matching alarm from the EventsCollection as occurred, and also as stored or current, depending
 * on which register code this instance carries.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using Apt.Utils;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers
{
    class ManufacturerSpecificErrorCodeRegister : Register<EventFlags>
    {
        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        public ManufacturerSpecificErrorCodeRegister(RegisterCodes registerCode)
            : base(registerCode)
		{ }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
	        // The LastMonth code marks events stored, while the ThisMonth and Current codes both
	        // mark them current; any other code sets only Occurred.
	        var isLastMonth = Number == (byte) RegisterCodes.LastMonthManufacturerSpecificErrorCode;
	        var isCurrentOrThisMonth = Number == (byte) RegisterCodes.ThisMonthManufacturerSpecificErrorCode || Number == (byte) RegisterCodes.CurrentManufacturerSpecificErrorCode;

	        // Without a decoded value, no alarm is touched.
	        if (ValueObject == null)
		        return;
            //Jeżeli bit=1: alarm obecnie trwa
            //Jeżeli bit=0: brak alarmu, alarm pojawił się i zaniknął
            if (Value.HasFlag(EventFlags.Tamper))
		        SetFlags(collection.GetOrCreateAlarm(Types.Tamper), isLastMonth, isCurrentOrThisMonth);

            if (Value.HasFlag(EventFlags.BatteryLow))
                SetFlags(collection.GetOrCreateAlarm(Types.Battery), isLastMonth, isCurrentOrThisMonth);

            if (Value.HasFlag(EventFlags.Dry))
                SetFlags(collection.GetOrCreateAlarm(Types.Water_SaldloStraty, "1"), isLastMonth, isCurrentOrThisMonth);

            if (Value.HasFlag(EventFlags.LackOfFlow))
                SetFlags(collection.GetOrCreateAlarm(Types.NoFlow, "1"), isLastMonth, isCurrentOrThisMonth);

            if (Value.HasFlag(EventFlags.Burst))
                SetFlags(collection.GetOrCreateAlarm(Types.Flood, "1"), isLastMonth, isCurrentOrThisMonth);

            if (Value.HasFlag(EventFlags.ReverseFlow))
                SetFlags(collection.GetOrCreateAlarm(Types.ReverseFlow, "1"), isLastMonth, isCurrentOrThisMonth);

            if (Value.HasFlag(EventFlags.Leak))
                SetFlags(collection.GetOrCreateAlarm(Types.Leakage, "1"), isLastMonth, isCurrentOrThisMonth);
        }

        /// <summary>
        /// SetFlags only ever sets flags to true and never clears one, so a flag set by an earlier
        /// call on the same Event stays set. For example, a Leak bit from the last-month register
        /// gives Leakage Occurred and IsStored, but not IsCurrent.
        /// </summary>
        static void SetFlags(Event @event, bool isStored, bool isCurrent)
        {
            @event.Occurred = true;

            if (isCurrent)
                @event.IsCurrent = true;
            if (isStored)
                @event.IsStored = true;
        }
    }
}
