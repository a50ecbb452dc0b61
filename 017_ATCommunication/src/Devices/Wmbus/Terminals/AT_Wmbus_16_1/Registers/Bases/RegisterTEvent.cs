/*
 * Read-only base for event-log registers. Each decode gets a fresh event object from the
 * subclass's CreateValue, and that object parses the bytes itself with the device's date and time
 * provider. Encoding throws NotSupportedException.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases
{
    using System;

    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Registers;

    public abstract class RegisterTEvent<T> : Register<T> where T : Models.Events.EventDataBase
    {
        protected readonly IDateTimeProvider DeviceDateTimeProvider;

        protected RegisterTEvent(IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException(nameof(deviceDateTimeProvider));
            }

            this.DeviceDateTimeProvider = deviceDateTimeProvider;
        }

        /// <summary>
        /// Called once per decode. OnDecode fills whatever this returns and hands it out as the
        /// register value.
        /// </summary>
        protected abstract T CreateValue();

        public override bool IsReadOnly => true;

        protected override byte[] OnEncode(T value)
        {
            throw new NotSupportedException();
        }

        protected override T OnDecode(byte[] data)
        {
            T log = this.CreateValue();
            // The provider is passed on so the event object can work out its dates against the
            // device clock.
            log.Decode(data, this.DeviceDateTimeProvider);
            return log;
        }
    }
}
