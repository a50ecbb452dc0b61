/*
 * Base for event registers. Each value is a T made by the subclass's CreateValue and decoded from
 * the raw bytes together with the device's date-time provider. That provider is passed as the
 * first notifier, so when it raises PropertyChanged the stored bytes are decoded again. The
 * register is manufacturer-specific and variable length, and it can be read and reset but not
 * saved. A reset encodes default(T), which produces a new block of Length bytes. SetAlarmDetails
 * turns the decoded value into entries of an event collection and leaves the field mapping to
 * SetEventDetails.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterEvent<T> : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common.WmbusRegisterDependent<T>, IResetableRegister where T : AT.Communication.Devices.Wmbus.Terminals.Models.Events.EventDataBase
    {
        private readonly IEventTypeConfigurationProvider _eventTypeConfigurationProvider;

        protected abstract T CreateValue();

        protected abstract AT.Models.Events.Types? EventType { get; }

        internal abstract void SetEventDetails(AT.Events.Event @event);

        public override bool IsEvent
        {
            get
            {
                return true;
            }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        /// <summary>
        /// This works because both constructors pass deviceDateTimeProvider to the base first,
        /// which makes it Notifiers[0].
        /// </summary>
        internal DateTimeProvider DeviceDateTimeProvider { get { return (DateTimeProvider)this.Notifiers[0]; } }

        public override AT.Communication.Registers.IRegister[] IsDependentOnAny
        {
            get { return this.DeviceDateTimeProvider.Registers; }
        }

        internal WmbusRegisterEvent(IEventTypeConfigurationProvider eventTypeConfigurationProvider, DateTimeProvider deviceDateTimeProvider)
            : base(deviceDateTimeProvider)
        {
            if (eventTypeConfigurationProvider == null)
            {
                throw new ArgumentNullException("eventTypeConfigurationProvider");
            }

            this._eventTypeConfigurationProvider = eventTypeConfigurationProvider;
        }

        internal WmbusRegisterEvent(IEventTypeConfigurationProvider eventTypeConfigurationProvider, DateTimeProvider deviceDateTimeProvider, System.ComponentModel.INotifyPropertyChanged other)
            : base(deviceDateTimeProvider, other)
        {
            if (eventTypeConfigurationProvider == null)
            {
                throw new ArgumentNullException("eventTypeConfigurationProvider");
            }

            this._eventTypeConfigurationProvider = eventTypeConfigurationProvider;
        }

        #region overrides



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
            get { return AT.Communication.Protocols.Wmbus.Parameters.VariableLengthTypes.LVAR_BINARY_NUMBER_0_15; }
        }

        #endregion

        #region ResetableRegister Members

        public override bool IsReadOnly
        {
            // CanBeSaved is always false here, so the register is read-only only where a subclass
            // turns CanBeReset off.
            get { return !this.CanBeSaved && !this.CanBeReset; }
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
            get
            {
                return true;
            }
        }

        #endregion

        public override T OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            var reg = (byte[])parameter.DataValue;
            var result = this.CreateValue();
            result.Decode(reg, this.DeviceDateTimeProvider);
            return result;
        }

        protected override T OnDecode(byte[] data)
        {
            var result = this.CreateValue();
            result.Decode(data, this.DeviceDateTimeProvider);
            return result;
        }

        protected override byte[] OnEncode(T value)
        {
            // The value is not read. The result is a new array of Length bytes, sized by each
            // subclass, after it has been passed to Parameter.Encode.
            var data = new byte[this.Length];
            this.Parameter.Encode(data);
            return data;
        }

        internal sealed override void SetAlarmDetails(AT.Events.EventsCollection collection)
        {
            // A missing device date and time is reported as a current DateAndTimeError alarm,
            // whatever the register's own event type is.
            if (!this.DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                var dateAndTimeErrorAlarm = collection.GetOrCreateAlarm(AT.Models.Events.Types.DateAndTimeError, (string)null);
                dateAndTimeErrorAlarm.Occurred = true;
                dateAndTimeErrorAlarm.IsCurrent = true;
            }

            if (this.EventType != null)
            {
                // The alarm is fetched or created before the null check, so it is in the
                // collection even when nothing was decoded; only its details are skipped.
                var evt = collection.GetOrCreateAlarm(_eventTypeConfigurationProvider.EventConfiguration(this.EventType.Value));

                if (this.Value == null)
                {
                    return;
                }

                // Subclasses can rely on Value being non-null here.
                this.SetEventDetails(evt);
            }
        }

        void IResetableRegister.Encode()
        {
            // This is the reset path through IResetableRegister. It encodes default(T), which
            // OnEncode never reads.
            this.Encode(default(T));
        }
    }
}
