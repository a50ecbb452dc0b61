/*
 * Adapts the terminal-device base to one concrete registers collection type. A subclass supplies
 * GetRegisters, the base caches that instance on first access to Registers, and this class exposes
 * it cast to the subclass's own type. Event details, alarm-capable register numbers and the
 * instant read are then all taken from that collection.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;
using AT.Communication.Reads;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using DateTime = System.DateTime;

#endregion

namespace AT.Communication.Devices.Wmbus
{
    #region Using Directives

    #endregion

    public abstract class Device<TRegistersCollection> : TerminalDeviceBase where TRegistersCollection : RegistersCollection
    {
        #region Fields

        #endregion

        #region Properties

        public new TRegistersCollection Registers
        {
            // The cast holds because the base gets its collection through
            // GetRegistersBaseCollection, which here returns GetRegisters of this very type.
            get { return (TRegistersCollection) base.Registers; }
        }

        #endregion

        #region Ctors

        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #endregion

        #region Public Methods

        protected override RegistersCollection GetRegistersBaseCollection()
        {
            return GetRegisters();
        }

        #endregion

        #region Protected Methods

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            // When GetRegisters returned null, no register events are added; the base does not
            // cache a null result, so GetRegisters is asked again on the next access.
            if (Registers == null)
                return;
            Registers.GetEventsDetails(readDate, collection);
        }

        protected abstract TRegistersCollection GetRegisters();

        #endregion

        #region IWmbusDevice Members

        public override ICollection<byte> AvailableRegistersToAlarms
        {
            get { return Registers != null ? Registers.AlarmsRegistersNumbers : ArrayExtension.Empty; }
        }

        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            // Requires a non-null collection from GetRegisters, since this member reads Registers
            // without the null check used by the members above.
            List<ParameterBase> parameters = Registers.OnGetInstantReadParameters();
            var instantRead = new ReadData(readDate, ReadTypes.Instant, parameters,
                                           true);

            return instantRead;
        }

        #endregion
    }
}
