/*
 * Base for wM-Bus terminal devices whose registers are a specific collection type. A subclass
 * supplies the collection through GetRegisters, which the base class reaches through
 * GetRegistersBaseCollection. The new Registers property casts the base collection back to the
 * typed one. Event details and alarm registers accept a missing collection, but an instant read
 * dereferences it directly.
 */
using System;
using System.Collections.Generic;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Communication.Reads;
using CALRIVAN.Conversion;
using CALRIVAN.Events;
using CALRIVAN.Models.Parameters;
using CALRIVAN.Models.Reads;
using CALRIVAN.Prototypes;

namespace CALRIVAN.Communication.Devices.Wmbus
{
    public abstract class Device<TRegistersCollection> : TerminalDeviceBase where TRegistersCollection : RegistersCollection
    {
        protected abstract TRegistersCollection GetRegisters();

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            // The property is read once into a local, so the null check and the call use the same
            // instance.
            var registers = Registers;
            if (registers != null)
            {
                registers.GetEventsDetails(readDate, collection);
            }
        }

        public override System.Collections.Generic.ICollection<byte> AvailableRegistersToAlarms
        {
            // With no registers, no register can be chosen for alarms, so an empty collection is
            // returned.
            get { return Registers != null ? Registers.AlarmsRegistersNumbers : ArrayExtension.Empty; }
        }

        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            var results = Registers.OnGetInstantReadParameters();
            return new ReadData(readDate, ReadTypes.Instant, results, true);
        }

        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        public new TRegistersCollection Registers
        {
            get
            {
                // The cast holds for collections that come from GetRegistersBaseCollection, since
                // that returns GetRegisters().
                return (TRegistersCollection)base.Registers;
            }
        }

        protected override RegistersCollection GetRegistersBaseCollection()
        {
            return GetRegisters();
        }
    }
}
