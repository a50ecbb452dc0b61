/*
 * Read-only base for event-log registers that builds each value with T's parameterless
 * constructor. The new object then parses the bytes with the device's date and time provider, and
 * encoding throws NotSupportedException.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Common
{
    using System;

    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Registers;

    public abstract class RegisterTEvent<T> : Register<T> where T : Models.Events.EventDataBase, new()
    {
        protected readonly IDateTimeProvider DeviceDateTimeProvider;

        /// <summary>
        /// A null provider is refused here, so OnDecode can pass it on without checking.
        /// </summary>
        protected RegisterTEvent(IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException(nameof(deviceDateTimeProvider));
            }

            DeviceDateTimeProvider = deviceDateTimeProvider;
        }

        public override bool IsReadOnly => true;

        protected override byte[] OnEncode(T value)
        {
            throw new NotSupportedException();
        }

        protected override T OnDecode(byte[] data)
        {
            // A new object is created per decode, so a value handed out earlier is not changed by
            // later reads.
            T log = new T();
            log.Decode(data, DeviceDateTimeProvider);
            return log;
        }
    }
}
