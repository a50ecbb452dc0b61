/*
 * Describes one Wmbus water meter terminal to the generic Wmbus.Device base: its fixed
 * capabilities, the registers it cannot support, and how decoded registers become reads. OnDecode
 * caches the manufacturer field and A-field bytes from each valid frame header, then decodes the
 * frame into the register collection and throws the collection's error if it reports one. Later
 * calls such as OnGetInstantRead, OnGetLoggedReads, OnGetAvailableEvents and GetDeviceDateTime
 * read from that same collection and cached header state. Their results therefore reflect whatever
 * frames were decoded before them.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1
{
    using System;
    using System.Collections.Generic;
    using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1;
    using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers;
    using AT.Events;
    using AT.Communication.Protocols.AptN169Ut1NfcV;
    using AT.Communication.Protocols.Wmbus;
    using AT.Communication.Protocols.Wmbus.Data;
    using AT.Communication.Protocols.Wmbus.Parameters.Data;
    using AT.Communication.Reads;
    using AT.Communication.Registers;
    using AT.Communication.Registers.Coders;
    using AT.Models.Devices;
    using AT.Models.Devices.Models;
    using AT.Models.Events;
    using AT.Prototypes;

    public class Device : Wmbus.Device<RegistersCollection>
    {
        /// <summary>
        /// A-field bytes from the last error-free header that carried encoded data; stays null
        /// until such a frame is decoded, and OnGetInstantRead adds the serial number parameter
        /// only when it is set.
        /// </summary>
        protected byte[] ReadSerialNumber;

        /// <summary>
        /// A new collection is created on each call, seeded at construction with the
        /// UnsupportedRegister entries below.
        /// </summary>
        protected override RegistersCollection GetRegisters()
        {
            return new RegistersCollection(new UnsupportedRegisters
            {
                new UnsupportedRegister(35, 16),
                new UnsupportedRegister(49, 1),
                new UnsupportedRegister(40, 1),
            });
        }

        /// <summary>
        /// Only the software value 128 is listed; a new list is returned on every get.
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                return new List<byte> { 128 };
            }
        }

        protected override void OnDecode(Frame frame)
        {
            // The manufacturer field is cached only from an error-free header, and the A-field
            // only when that header also has encoded data, so a frame without encoded data leaves
            // the previous serial number in place.
            if (frame != null && frame.Header != null && !frame.Header.HasError)
            {
                this.ReadMField = frame.Header.MField;
                if (frame.Header.EncodedData != null)
                {
                    this.ReadSerialNumber = frame.Header.AField;
                }
            }

            // Register decoding runs whatever the header checks decided, and an error recorded by
            // the collection is rethrown to the caller rather than returned.
            this.Registers.Decode(frame);
            if (this.Registers.HasError)
            {
                throw this.Registers.Error;
            }
        }

        public override bool IsRotaryRegister
        {
            get { return false; }
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.None; }
        }

        /// <summary>
        /// Radio numbers span the whole uint range, 0 to 4294967295.
        /// </summary>
        public override uint MinRadioNumber
        {
            get { return 0; }
        }

        public override uint MaxRadioNumber
        {
            get { return uint.MaxValue; }
        }

        public override string ManufacturerCode
        {
            get { return "APA"; }
        }

        public override MeterTypes MeterType
        {
            get { return MeterTypes.Water; }
        }

        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.NoEncryption; }
        }

        /// <summary>
        /// Lists the ten event register codes that can raise alarms; a fresh array is built on each
        /// get.
        /// </summary>
        public override ICollection<byte> AvailableRegistersToAlarms
        {
            get
            {
                return new byte[]
                {
                    RegisterCodes.BatteryWearLevelTooHighEvent, RegisterCodes.DeviceConfigurationChangeEvent, RegisterCodes.Event1, RegisterCodes.Event2, RegisterCodes.Event3, RegisterCodes.Event4,
                    RegisterCodes.IncorrectProcesorRegistryValueEvent, RegisterCodes.LowBatteryVoltageEvent, RegisterCodes.ProcessorResetEvent, RegisterCodes.WorkingTimeExceedBatteryLifeEvent
                };
            }
        }

        /// <summary>
        /// All three constructors set Model to AptN169Ut1.Basic; this one passes null threshold,
        /// crypto engine and key to the base, while the two-argument one chains with a new 16-byte
        /// array as key.
        /// </summary>
        public Device()
            : base(null, null, null)
        {
            base.Model = AptN169Ut1.Basic;
        }

        protected Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine)
            : this(timeSynchronizationThreshold, cryptoEngine, new byte[16])
        {
            base.Model = AptN169Ut1.Basic;
        }

        protected Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] encryptionKey)
            : base(timeSynchronizationThreshold, cryptoEngine, encryptionKey)
        {
            base.Model = AptN169Ut1.Basic;
        }

        /// <summary>
        /// Merges the event types the DeviceEvents register reports as current and as stored into
        /// one set, so each type appears once; for example current {A, B} and stored {B, C} give
        /// {A, B, C}.
        /// </summary>
        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            var eventsRegister = (DeviceEvents)this.Registers.GetOrCreateRegister(RegisterCodes.DeviceEvents);

            var availableEvents = new HashSet<global::AT.Models.Events.Types>(eventsRegister.AvailableCurrentEvents);
            foreach (var t in eventsRegister.AvailableStoredEvents)
            {
                if (!availableEvents.Contains(t))
                {
                    availableEvents.Add(t);
                }
            }

            return availableEvents;
        }

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            this.Registers.GetEventsDetails(readDate, collection);
        }

        /// <summary>
        /// Reports logged data as received as soon as any register from GetReadRegisters(true) is
        /// one of the six history or consumption types that OnGetLoggedReads converts; otherwise
        /// returns false.
        /// </summary>
        protected override bool AreLoggedReadsReceived()
        {
            var readRegisters = this.Registers.GetReadRegisters(true);
            foreach (var r in readRegisters)
            {
                if (r is EnergyConsumption1 || r is EnergyConsumptionX || r is PulseHistoryCount1 || r is PulseHistoryCount2 || r is PulseHistoryDate1 || r is PulseHistoryDate2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Extends the base instant read with the manufacturer field and serial number cached by
        /// OnDecode; each parameter is added only when its cached value is non-null, and
        /// DecodeAField turns the A-field bytes into a number.
        /// </summary>
        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            var readData = base.OnGetInstantRead(readDate);

            if (this.ReadMField != null)
            {
                readData.Parameters.Add(new global::AT.Models.Parameters.Alphanumeric(global::AT.Models.Parameters.Types.ManufacturerCode, this.ReadMField));
            }

            if (this.ReadSerialNumber != null)
            {
                var serialnNumberRegisterValue = DecodeAField(this.ReadSerialNumber);
                readData.Parameters.Add(new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.MeterFabricalNumber, serialnNumberRegisterValue));
            }

            return readData;
        }

        /// <summary>
        /// Builds logged reads in three parts: up to two hourly reads, one per pulse history date
        /// register, each with its matching pulse count when present; then daily reads merged from
        /// the consumption registers; finally every read is stamped with isSureReading.
        /// </summary>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            var readDataList = new List<ReadData>();
            var pulseHistoryDate1 = (PulseHistoryDate1)this.Registers.GetReadRegister(RegisterCodes.PulseHistoryDate1);
            if (pulseHistoryDate1 != null)
            {
                var r1 = new ReadData(pulseHistoryDate1.Value.Value, global::AT.Models.Reads.ReadTypes.Hourly, new System.Collections.Generic.List<global::AT.Models.Parameters.ParameterBase>());
                var pulseHistoryCount1 = (PulseHistoryCount1)this.Registers.GetReadRegister(RegisterCodes.PulseHistoryCount1);
                if (pulseHistoryCount1 != null)
                {
                    // The count is tagged "1.1" here and "3.1" for the second history register,
                    // which keeps the two hourly readings distinct.
                    r1.Parameters.Add(new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.StandardFlowRate, pulseHistoryCount1.Value, "1.1"));
                }

                readDataList.Add(r1);
            }
            var pulseHistoryDate2 = (PulseHistoryDate2)this.Registers.GetReadRegister(RegisterCodes.PulseHistoryDate2);
            if (pulseHistoryDate2 != null)
            {
                var r2 = new ReadData(pulseHistoryDate2.Value.Value, global::AT.Models.Reads.ReadTypes.Hourly, new System.Collections.Generic.List<global::AT.Models.Parameters.ParameterBase>());
                var pulseHistoryCount2 = (PulseHistoryCount2)this.Registers.GetReadRegister(RegisterCodes.PulseHistoryCount2);
                if (pulseHistoryCount2 != null)
                {
                    r2.Parameters.Add(new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.StandardFlowRate, pulseHistoryCount2.Value, "3.1"));
                }

                readDataList.Add(r2);
            }

            var readRegisters = this.Registers.GetReadRegisters();
            // Daily reads are keyed by ReadDate and the first read seen for a date wins: if
            // EnergyConsumption1 and an EnergyConsumptionX both hold a read for the same day, only
            // the read from the register enumerated first is kept.
            var dictionaryDaily = new Dictionary<DateTime, ReadData>();
            foreach (var t in readRegisters)
            {
                if (t is EnergyConsumption1)
                {
                    foreach (var l in ((EnergyConsumption1)t).Value.Values)
                    {
                        if (!dictionaryDaily.ContainsKey(l.ReadDate))
                        {
                            dictionaryDaily.Add(l.ReadDate, l);
                        }
                    }

                }

                if (t is EnergyConsumptionX)
                {
                    foreach (var l in ((EnergyConsumptionX)t).Value)
                    {
                        if (!dictionaryDaily.ContainsKey(l.ReadDate))
                        {
                            dictionaryDaily.Add(l.ReadDate, l);
                        }
                    }
                }
            }

            // Daily reads follow the hourly ones in the result; the dictionary decides their order
            // among themselves.
            readDataList.AddRange(dictionaryDaily.Values);

            foreach (var readData in readDataList)
            {
                readData.SureReading = isSureReading;
            }

            return readDataList.ToArray();
        }

        /// <summary>
        /// No alphanumeric fabrical number is supplied here; the serial number reaches reads only
        /// as the numeric MeterFabricalNumber parameter added in OnGetInstantRead.
        /// </summary>
        protected override global::AT.Models.Parameters.Alphanumeric GetParameterMeterFabricalNumber()
        {
            return null;
        }

        /// <summary>
        /// Tries clock registers in a fixed priority (ClockMbus6B, ClockMbus4B, Clock4B, Clock3B,
        /// then ClockMbus2B) and returns the first one holding a usable value, or null when none
        /// does. Each guard checks the nested values before use, so a register that was read but is
        /// empty falls through to the next one.
        /// </summary>
        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            var datetime5 = this.Registers.GetReadRegister(RegisterCodes.ClockMbus6B) as ClockMbus6B;
            if (datetime5 != null && datetime5.Value != null && datetime5.Parameter != null && datetime5.Parameter.DataValue != null && datetime5.Parameter.DataValue.HasValue)
            {
                return this.ToDeviceDateAndTime((DateAndTimeTypeBase)datetime5.Parameter.DataValue);
            }

            var datetime4 = this.Registers.GetReadRegister(RegisterCodes.ClockMbus4B) as ClockMbus4B;
            if (datetime4 != null)
            {
                if (datetime4.Value.HasValue &&
                    datetime4.Parameter != null && datetime4.Parameter.DataValue != null && datetime4.Parameter.DataValue.HasValue)
                {
                    return this.ToDeviceDateAndTime((DateAndTimeTypeBase)datetime4.Parameter.DataValue);
                }
            }

            var datetime3 = this.Registers.GetReadRegister(RegisterCodes.Clock4B) as Clock4B;
            if (datetime3 != null && datetime3.Value != null && datetime3.Value.Clock != null)
            {
                return new DeviceDateAndTime(datetime3.Value.Clock.DateAndTime, datetime3.Value.Clock.DateAndTime.TimeOfDay);
            }

            var datetime2 = this.Registers.GetReadRegister(RegisterCodes.Clock3B) as Clock3B;
            if (datetime2 != null && datetime2.Value != null && datetime2.Value.Date.HasValue)
            {
                return new DeviceDateAndTime(datetime2.Value.Date.Value, datetime2.Value.Date.Value.TimeOfDay);
            }

            var datetime1 = this.Registers.GetReadRegister(RegisterCodes.ClockMbus2B) as ClockMbus2B;
            if (datetime1 != null)
            {
                if (datetime1.Value.HasValue &&
                    datetime1.Parameter != null && datetime1.Parameter.DataValue != null && datetime1.Parameter.DataValue.HasValue)
                {
                    return this.ToDeviceDateAndTime((DateAndTimeTypeBase)datetime1.Parameter.DataValue);
                }
            }

            return null;
        }

        /// <summary>
        /// Splits a decoded date-time into optional parts: the date is kept only if HasDate is set
        /// and a value exists, and the time of day only if HasTimeOfDay is set. For example, a
        /// value with HasDate true and HasTimeOfDay false yields (value, null); the date part is
        /// the full DateTime and is not truncated to midnight.
        /// </summary>
        private DeviceDateAndTime ToDeviceDateAndTime(DateAndTimeTypeBase value)
        {
            if (value == null)
            {
                return null;
            }

            var date = !value.HasDate || !value.Value.HasValue ? (DateTime?)null : value.Value;
            var timeOfDay = !value.HasTimeOfDay || !value.Value.HasValue ? (TimeSpan?)null : value.Value.Value.TimeOfDay;

            return new DeviceDateAndTime(date, timeOfDay);
        }

        public override global::AT.Models.Devices.Types Type
        {
            get { return global::AT.Models.Devices.Types.AptN169Ut1; }
        }

        public override byte Hw
        {
            get { return 0x37; } // 55
        }
    }
}
