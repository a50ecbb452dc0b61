/*
 * Read-only base class for event registers. Decoding creates a new T and lets it parse the bytes
 * itself, passing the device date-time provider. Encoding always throws NotSupportedException. The
 * provider is required at construction and shared by every decode.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Common
{
    public abstract class RegisterTEvent<T> : Register<T> where T : EventDataBase, new()
    {
        protected readonly IDateTimeProvider DeviceDateTimeProvider;

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected RegisterTEvent(IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            DeviceDateTimeProvider = deviceDateTimeProvider;
        }

        protected override byte[] OnEncode(T value)
        {
            throw new NotSupportedException();
        }

        protected override T OnDecode(byte[] data)
        {
            // The new() constraint allows a fresh instance on each decode, so earlier results are
            // never overwritten.
            T eventData = new T();

            eventData.Decode(data, DeviceDateTimeProvider);

            return eventData;
        }
    }
}
