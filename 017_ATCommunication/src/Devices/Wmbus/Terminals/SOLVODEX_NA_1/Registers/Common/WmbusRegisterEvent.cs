/*
 * Base for event registers: variable-length, manufacturer-specific fields that can be read and
 * reset but never saved. The first notifier is the device's DateTimeProvider, and every decode
 * passes it to a fresh value from CreateValue; the subclass below adds a Watermeter as the second
 * notifier. When alarms are collected, the register raises a missing-date alarm if the device
 * clock is unknown. It then fetches the configured alarm for its EventType and lets the subclass
 * fill in details from the decoded value.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterEvent<T> :
        WmbusRegisterDependent<T>, IResetableRegister
        where T : EventDataBase
    {
        private readonly IEventTypeConfigurationProvider _eventTypeConfigurationProvider;

        internal override FunctionFields FunctionField
        {
            get { return FunctionFields.ValueDuringErrState; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15; }
        }

        public override bool IsReadOnly
        {
            // This is false here: the register cannot be saved, but it can be reset.
            get { return !CanBeSaved && !CanBeReset; }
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

        internal DateTimeProvider DeviceDateTimeProvider
        {
            // Index 0 holds the provider because both constructors pass it to the base first.
            get { return (DateTimeProvider) Notifiers[0]; }
        }

        public override AT.Communication.Registers.IRegister[] IsDependentOnAny
        {
            // Exposes the registers behind the date-time provider as this register's dependencies.
            get { return DeviceDateTimeProvider.Registers; }
        }

        protected abstract T CreateValue();

        #region Constructors Methods

        internal WmbusRegisterEvent(IEventTypeConfigurationProvider eventTypeConfigurationProvider, DateTimeProvider deviceDateTimeProvider)
            : base(deviceDateTimeProvider)
        {
            if (eventTypeConfigurationProvider == null)
            {
                throw new ArgumentNullException("eventTypeConfigurationProvider");
            }

            _eventTypeConfigurationProvider = eventTypeConfigurationProvider;
        }

        internal WmbusRegisterEvent(IEventTypeConfigurationProvider eventTypeConfigurationProvider, DateTimeProvider deviceDateTimeProvider, INotifyPropertyChanged other)
            : base(deviceDateTimeProvider, other)
        {
            if (eventTypeConfigurationProvider == null)
            {
                throw new ArgumentNullException("eventTypeConfigurationProvider");
            }

            _eventTypeConfigurationProvider = eventTypeConfigurationProvider;
        }

        #endregion Constructors Methods

        /// <summary>
        /// The parameter's DataValue is cast to the raw byte array, and both decode paths then
        /// build the value the same way.
        /// </summary>
        public override T OnDecode(Parameter parameter)
        {
            byte[] data = (byte[])parameter.DataValue;

            // A new value object is created on each decode, so an earlier decoded value is never
            // reused.
            T value = CreateValue();
            value.Decode(data, DeviceDateTimeProvider);

            return value;
        }

        #region Scalar<T> Members

        protected override T OnDecode(byte[] data)
        {
            T value = CreateValue();
            value.Decode(data, DeviceDateTimeProvider);

            return value;
        }

        protected override byte[] OnEncode(T value)
        {
            // The value is ignored; the register is always encoded as Length zero bytes, for
            // example six for a six-byte event.
            byte[] data = new byte[Length];

            Parameter.Encode(data);
            return data;
        }

        #endregion

        #region IEventsRegister Members

        public override bool IsEvent
        {
            get { return true; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        protected abstract Types? EventType { get; }

        internal sealed override void SetAlarmDetails(AT.Events.EventsCollection collection)
        {
            // When the device date and time are unknown, a missing-date alarm is marked as
            // occurred and current, whatever the event type.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                AT.Events.Event @event = collection.GetOrCreateAlarm(Types.MISSING_CURRENT_DATE_AND_TIME, null);
                @event.Occurred = true;
                @event.IsCurrent = true;
            }

            if (EventType.HasValue)
            {
                // The alarm is created from configuration even when nothing has been decoded; only
                // the details step is skipped when Value is null.
                AT.Events.Event @event = collection.GetOrCreateAlarm(_eventTypeConfigurationProvider.EventConfiguration(EventType.Value));
                if (this.Value == null)
                {
                    return;
                }
                SetEventDetails(@event);
            }
        }

        internal abstract void SetEventDetails(AT.Events.Event @event);

        #endregion

        #region IResetableRegister Members

        void IResetableRegister.Encode()
        {
            // Reset hands default(T) to Encode; OnEncode ignores the value, so the result is the
            // zero-filled content.
            this.Encode(default(T));
        }

        #endregion
    }

    public abstract class WmbusRegisterEventWatermeterDependent<T> : WmbusRegisterEvent<T> where T : EventDataBase
    {
        public int DecimalPlaces { get { return this.WatermeterValue.DecimalPlaces; } }

        public int DecimalPlacesDm3 { get { return this.WatermeterValue.DecimalPlacesDm3; } }

        /// <summary>
        /// The watermeter is the second notifier, passed as other after the date-time provider.
        /// </summary>
        Watermeter Watermeter { get { return (Watermeter)this.Notifiers[1]; } }

        public override AT.Communication.Registers.IRegister[] IsDependentOn
        {
            get { return new AT.Communication.Registers.IRegister[] { this.Watermeter }; }
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException carrying the watermeter's Number while that
        /// register has no value, so DecimalPlaces and DecimalPlacesDm3 need it read first.
        /// </summary>
        protected Data.Watermeter WatermeterValue
        {
            get
            {
                Watermeter watermeter = this.Watermeter;
                if (watermeter.Value == null)
                {
                    throw new AT.Communication.Exceptions.AtValueFromRegisterIsNeededException(watermeter.Number);
                }
                return watermeter.Value;
            }
        }

        #region Constructors Methods

        internal WmbusRegisterEventWatermeterDependent(IEventTypeConfigurationProvider eventTypeConfigurationProvider, SOLVODEX_NA_1.Registers.Common.DateTimeProvider deviceDateTimeProvider, Watermeter watermeter)
            : base(eventTypeConfigurationProvider, deviceDateTimeProvider, watermeter)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }
        }

        #endregion Constructors Methods

        internal override bool AlwaysCreateNewParameter
        {
            get { return true; }
        }
    }
}
