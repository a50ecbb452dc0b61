namespace AT.Communication.Devices.Tcp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AT.Communication.Devices.Reads;
    using AT.Communication.Devices.Wmbus;
    using AT.Communication.Interfaces;
    using AT.Communication.Protocols.CommandsData;
    using AT.Communication.Protocols.Frames;
    using AT.Communication.Reads;
    using AT.Communication.Registers;
    using AT.Events;
    using AT.Models.Devices;
    using AT.Models.Events;
    using AT.Prototypes;

    /// <summary>
    /// Defines level two physical device.
    /// </summary>
    public abstract class TerminalDeviceBase : TcpDeviceBase, ITerminalDevice, IReadsProvider
    {
        /// <summary>
        /// The reads generator instance.
        /// </summary>
        private readonly ReadsGenerator _readsGenerator;

        /// <summary>
        /// Holds the synchronization threshold value.
        /// </summary>
        private TimeSpan? _timeSynchronizationThreshold;

        /// <summary>
        /// The available events for accessor.
        /// </summary>
        private IEnumerable<Models.Events.Types> _availableEvents;

        /// <summary>
        /// The registers for accessor.
        /// </summary>
        private RegistersCollection _registers;

        /// <summary>
        /// Initializes a new instance of the <see cref="TerminalDeviceBase"/> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="transactionTimeout">The transaction timeout.</param>
        /// <param name="name">The device name.</param>
        internal TerminalDeviceBase(IDataSource dataSource, TimeSpan transactionTimeout, string name)
            : base(dataSource, transactionTimeout, name)
        {
            // This object is handed to the generator before derived constructors have run.
            this._readsGenerator = new ReadsGenerator(this, null);
        }

        /// <summary>
        /// Gets the type of configuration security.
        /// </summary>
        /// <value>The type of the configuration security.</value>
        public abstract TypeOfConfigurationSecurity ConfigurationSecurity { get; }

        /// <summary>
        /// Gets all registers which can be used as alarms.
        /// </summary>
        /// <value>All registers which can be used as alarms.</value>
        public abstract ICollection<byte> AvailableRegistersToAlarms { get; }

        /// <summary>
        /// Gets the time synchronization threshold.
        /// </summary>
        /// <value>The time synchronization threshold.</value>
        public TimeSpan TimeSynchronizationThreshold
        {
            get
            {
                // An explicitly set value always wins over DefaultSynchronizationThreshold, even a
                // zero TimeSpan.
                if (this._timeSynchronizationThreshold.HasValue)
                {
                    return this._timeSynchronizationThreshold.Value;
                }

                return this.DefaultSynchronizationThreshold;
            }

            protected set
            {
                this._timeSynchronizationThreshold = value;
            }
        }

        /// <summary>
        /// Gets the default synchronization threshold.
        /// </summary>
        /// <value>The default synchronization threshold.</value>
        public virtual TimeSpan DefaultSynchronizationThreshold
        {
            // 23:59:59, one second short of a full day.
            get { return new TimeSpan(23, 59, 59); }
        }

        /// <summary>
        /// Gets the available reads from terminal.
        /// </summary>
        /// <value>The available reads.</value>
        public ICollection<byte> AvailablesRegisters
        {
            get
            {
                return this.Registers.AvailableRegistersNumbers;
            }
        }

        /// <summary>
        /// Gets the available events from terminal.
        /// </summary>
        /// <value>The available events.</value>
        public IEnumerable<Models.Events.Types> AvailableEvents
        {
            get
            {
                // Built once and cached. OnGetAvailableEvents therefore runs on first access only,
                // and later changes are not picked up.
                if (this._availableEvents != null)
                {
                    return this._availableEvents;
                }

                // The HashSet drops duplicates between the generator's events and those the
                // subclass adds.
                var availableEvents = new HashSet<Models.Events.Types>(this._readsGenerator.AvailableEvents);
                this.OnGetAvailableEvents(availableEvents);

                return this._availableEvents = availableEvents;
            }
        }

        /// <summary>
        /// Gets the registers.
        /// </summary>
        /// <value>The registers.</value>
        public RegistersCollection Registers
        {
            get
            {
                // GetRegisters is called only on first access. Clear empties that same collection
                // rather than replacing it.
                return this._registers ?? (this._registers = this.GetRegisters());
            }
        }

        public Exception Error
        {
            get; protected set;
        }

        public bool HasError
        {
            // True after any failed Decode. Nothing here resets Error, not even Clear.
            get { return this.Error != null; }
        }

        DeviceDateAndTime IReadsProvider.GetDeviceDateTime()
        {
            return this.OnGetDeviceDateTime();
        }

        ReadData IReadsProvider.GetInstantRead(DateTime readDate)
        {
            var res = this.OnGetInstantRead(readDate);

            // A null read is returned as is.
            if (res != null)
            {
                var doubles = new List<AT.Models.Parameters.ParameterBase>();

                // Parameters with equal DevicePath, Type, ValueType, BillingPeriodType and
                // AlarmType count as duplicates. The first occurrence is kept; for A, B, C with
                // the same key, B and C are removed.
                foreach (var parameter in res.Parameters)
                {
                    // A parameter already marked as a duplicate is skipped, so its own matches,
                    // including the first occurrence, are not marked.
                    if (!doubles.Contains(parameter))
                    {
                        var d = res.Parameters.Where(e => e != parameter && e.DevicePath == parameter.DevicePath && e.Type == parameter.Type && e.ValueType == parameter.ValueType
                            && e.BillingPeriodType == parameter.BillingPeriodType && e.AlarmType == parameter.AlarmType).ToList();

                        if (d.Any())
                        {
                            doubles.AddRange(d);
                        }
                    }
                }

                // Removal is deferred until the loop ends, because removing inside it would modify
                // the collection being enumerated.
                if (doubles.Any())
                {
                    foreach (var parameterBase in doubles)
                    {
                        res.Parameters.Remove(parameterBase);
                    }
                }
            }

            return res;
        }

        ReadData[] IReadsProvider.GetLoggedReads(DateTime readDate, bool isSureReading)
        {
            return this.OnGetLoggedReads(readDate, isSureReading);
        }

        void IReadsProvider.GetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            this.OnGetEventsDetails(readDate, collection);
        }

        /// <summary>
        /// Gets the reads according to passed date.
        /// </summary>
        /// <param name="readDate">The date of reads.</param>
        /// <returns>Reads or null.</returns>
        public ReadData[] GetReads(DateTime readDate)
        {
            return this._readsGenerator.GetReads(readDate);
        }

        /// <summary>
        /// Determines whether all logged reads have been received.
        /// </summary>
        /// <returns>Indicates whether all logged reads have been received.</returns>
        bool IReadsProvider.AreLoggedReadsReceived()
        {
            return this.OnAreLoggedReadsReceived();
        }

        /// <summary>
        /// Decode device response to frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when frame is null.</exception>
        public void Decode(FrameBase frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }

            // Exceptions from OnDecode are stored, not rethrown. Callers must check HasError, and
            // only the latest error is kept.
            try
            {
                this.OnDecode(frame);
            }
            catch (Exception e)
            {
                this.Error = e;
            }
        }

        public virtual void Clear()
        {
            // Creates the registers first if they have not been built yet.
            this.Registers.Clear();
        }

        /// <summary>
        /// Gets the device date and time.
        /// </summary>
        /// <returns>The device date and time.</returns>
        protected abstract DeviceDateAndTime OnGetDeviceDateTime();

        /// <summary>
        /// Gets the instant read from device.
        /// </summary>
        /// <param name="readDate">The read date.</param>
        /// <returns>The read data.</returns>
        protected abstract ReadData OnGetInstantRead(DateTime readDate);

        /// <summary>
        /// Gets the logged reads.
        /// </summary>
        /// <param name="readDate">The read date.</param>
        /// <param name="isSureReading">The is sure reading.</param>
        /// <returns>The reads array.</returns>
        protected abstract ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading);

        /// <summary>
        /// Gets the events details.
        /// </summary>
        /// <param name="readDate">The read date.</param>
        /// <param name="collection">The events collection.</param>
        protected abstract void OnGetEventsDetails(DateTime readDate, EventsCollection collection);

        /// <summary>
        /// Determines whether all logged reads have been received by code in virtual level.
        /// </summary>
        /// <returns>Indicates whether all logged reads have been received.</returns>
        protected abstract bool OnAreLoggedReadsReceived();

        /// <summary>
        /// Called when decode device response to frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        protected abstract void OnDecode(FrameBase frame);

        /// <summary>
        /// Adds the events available in device.
        /// </summary>
        /// <param name="events">The events.</param>
        protected abstract void OnGetAvailableEvents(HashSet<Models.Events.Types> events);

        /// <summary>
        /// Gets the registers.
        /// </summary>
        /// <returns>Registers of device.</returns>
        protected abstract RegistersCollection GetRegisters();
    }
}
