/*
 * Models one wireless M-Bus water meter as a Device over its own RegistersCollection, turning
 * received frames into status, alarms, clock, logged reads and events, and building the frames
 * sent back to the meter. OnDecode runs first for each frame: it stores the status, stops on an
 * application error, records the alarm code and lets the register collection decode the rest. The
 * later queries (GetDeviceDateTime, OnGetLoggedReads, OnGetEventsDetails) then read only what that
 * decoding left in the registers and in the alarm property. The frame builders hand the device, a
 * value from GetAcc(), the crypto engine and the AES key to WmbusFrameHelper, or build bootloader
 * frames directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Bootloader;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Validators;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Status;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;
using CiFieldTypes = AT.Communication.Protocols.Wmbus.Data.CiFieldTypes;
using SystemClock = AT.Communication.Protocols.Wmbus.Oms.Data.SystemClock;
using TcFields = AT.Communication.Protocols.Wmbus.Oms.Data.TcFields;
using ReadData = AT.Communication.Reads.ReadData;
using Parameter = AT.Communication.Protocols.Wmbus.Parameters.Parameter;
using DateAndTimeTypeBase = AT.Communication.Protocols.Wmbus.Parameters.Data.DateAndTimeTypeBase;
using DateTime = System.DateTime;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    public class Device : Wmbus.Device<RegistersCollection>
    {
        /// <summary>
        /// Chosen at construction and handed to every RegistersCollection built by GetRegisters, so
        /// it fixes which register set this instance uses.
        /// </summary>
        private readonly SoftwareType _softwareType;
        /// <summary>
        /// Lazily filled cache behind EnergyProfileRegisters; null until that property is first
        /// read.
        /// </summary>
        private ICollection<byte> _energyProfileRegisters;
        /// <summary>
        /// Static, so one set is shared by every instance of this class and of classes derived from
        /// it.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        #region Overridden properties

        /// <summary>
        /// A new array with two validators is built on every get, so callers never share validator
        /// instances between write checks.
        /// </summary>
        internal override RegistersBeforeWriteValidator[] Validators
        {
            get
            {
                return new RegistersBeforeWriteValidator[]
                {
                    new PulseWeightValidator(),
                    new FrameT1ConfigurationValidator(),
                };
            }
        }

        /// <summary>
        /// Numbers of energy profile registers which loaded into meter.
        /// </summary>
        public ICollection<byte> EnergyProfileRegisters
        {
            // Built once from Registers.AvailableRegisters and then cached; registers that become
            // available later are not added. Each available register is cast to IWmbusRegister, so
            // one of another type throws InvalidCastException here.
            get
            {
                return this._energyProfileRegisters ?? (this._energyProfileRegisters =
                    Registers.AvailableRegisters
                        .Where(r => ((IWmbusRegister)r).IsEnergyProfile)
                            .Select(r => r.Number).ToList());
            }
        }

        /// <summary>
        /// A new collection is created on every get; GetRegisters passes it to the
        /// RegistersCollection constructor together with the software type. Derived classes can
        /// override it to supply a different list.
        /// </summary>
        protected virtual UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return new UnsupportedRegisters()
                {
                    new UnsupportedRegister(6, 0x01),
                    new UnsupportedRegister(7, 0x01),
                    new UnsupportedRegister(60, 0x04),
                    new UnsupportedRegister(82, 0x04),
                    new UnsupportedRegister(88, 0x04),
                    new UnsupportedRegister(89, 0x04),
                    new UnsupportedRegister(93, 0x04),
                    new UnsupportedRegister(95, 0x04),
                    new UnsupportedRegister(99, 0x04),
                    new UnsupportedRegister(100, 0x10),
                    new UnsupportedRegister(101, 0x10),
                };
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both public constructors set Model to CalviVo.Universal; this one forwards a fixed time
        /// synchronization threshold to the base.
        /// </summary>
        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            this._softwareType = softwareType;
            this.Model = global::AT.Models.Devices.Models.CalviVo.Universal;
        }

        /// <summary>
        /// Passes null as the threshold, which selects the base constructor taking a nullable
        /// TimeSpan.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            this._softwareType = softwareType;
            this.Model = global::AT.Models.Devices.Models.CalviVo.Universal;
        }

        /// <summary>
        /// Unlike the public constructors, this one leaves Model unset, so a derived class must
        /// assign it before the Model getter is used.
        /// </summary>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            this._softwareType = softwareType;
        }

        #endregion

        #region Added properties

        /// <summary>
        /// Rebuilt in OnDecode only when ReadStatusWmbus is not null; otherwise the value from an
        /// earlier frame stays.
        /// </summary>
        public WmbusOmsStatus WmbusStatus { get; private set; }

        /// <summary>
        /// Set just before OnDecode throws on an application error, and never cleared in this
        /// class.
        /// </summary>
        public ApplicationErrorCodes? ApplicationErrorCode { get; private set; }

        /// <summary>
        /// Read by OnGetEventsDetails as a set of flags. OnDecode only assigns it when the frame
        /// carries alarm data, so a value from an earlier frame remains when a later frame has
        /// none.
        /// </summary>
        public AlarmCodes? ApplicationAlarmCode { get; private set; }

        #endregion

        #region Overridden and virtual methods

        public override global::AT.Models.Devices.Types Type
        {
            get { return global::AT.Models.Devices.Types.CalviVo; }
        }

        public new global::AT.Models.Devices.Models.CalviVo Model
        {
            get { return (global::AT.Models.Devices.Models.CalviVo)base.Model; }
            // Stored in the base as a plain Enum. The getter casts back, so the base value must be
            // an CalviVo.
            set { base.Model = (Enum)value; }
        }

        /// <summary>
        /// Together with MaxRadioNumber this bounds the radio number to 0..99999999, that is at
        /// most eight decimal digits.
        /// </summary>
        public override uint MinRadioNumber
        {
            get { return 0U; }
        }

        public override uint MaxRadioNumber
        {
            get { return 99999999U; }
        }

        public override global::AT.Models.Devices.TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return global::AT.Models.Devices.TypeOfConfigurationSecurity.PinCode4B; }
        }

        public override byte Hw
        {
            // Derived from MeterType, so overriding MeterType in a derived class also changes Hw
            // and every frame built with it.
            get { return (byte)this.MeterType; }
        }

        /// <summary>
        /// Each element in list describes supported software revision. Each byte defines main software version (higher 4 bits) and sub software version (lower 4 bits)
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            // Per the summary above, 0x08 reads as main version 0 and sub version 8. The set is
            // created lazily and kept in the static field.
            get
            {
                return _supportedSw ??
                    (_supportedSw = new HashSet<byte>
                    {
                        0x08
                    });
            }
        }

        public override string ManufacturerCode
        {
            get { return "APA"; }
        }

        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.AesCbcVZmienny; }
        }

        public override MeterTypes MeterType
        {
            get { return MeterTypes.Water; }
        }

        public override bool IsRotaryRegister
        {
            get { return true; }
        }

        /// <summary>
        /// Returns true when any logged source that OnGetLoggedReads draws on has data: a non-empty
        /// volume or APA profile value, at least one DIF profile, or any read register of type
        /// EnergyConsumption1 or EnergyConsumptionX.
        /// </summary>
        protected override bool AreLoggedReadsReceived()
        {
            if ((this.Registers.MemoryVolumeProfile != null && this.Registers.MemoryVolumeProfile.Value != null &&
                 this.Registers.MemoryVolumeProfile.Value.Length > 0) ||
                (this.Registers.DifProfiles != null && this.Registers.DifProfiles.Count > 0) ||
                (this.Registers.ApaProfile != null && this.Registers.ApaProfile.Value != null &&
                 this.Registers.ApaProfile.Value.Length > 0))
                return true;
            // Reached only when none of the three profile sources holds data.
            foreach (var register in this.Registers.GetReadRegisters(true))
            {
                if (register is EnergyConsumption1 || register is EnergyConsumptionX)
                    return true;
            }
            return false;
        }

        public global::AT.Models.Devices.Models.CalviVo[] GetAvailableModels()
        {
            return EnumExtensionT<global::AT.Models.Devices.Models.CalviVo>.GetAvailableValues().ToArray();
        }

        /// <summary>
        /// Tries clock registers in a fixed priority order and returns the first one holding a
        /// usable value: ClockMbus6B, ClockMbus4B, Clock4B, Clock3B, then ClockMbus2B. Returns null
        /// when none does. For example, if only Clock3B and ClockMbus2B were read, the Clock3B date
        /// wins.
        /// </summary>
        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            var digitalImputClock6B = this.Registers.GetReadRegister(RegisterCodes.ClockMbus6B) as ClockMbus6B;
            // Each M-Bus clock is converted through ToDeviceDateAndTime, so a parameter that
            // carries only a date or only a time gives a partial result rather than being skipped.
            if (digitalImputClock6B != null && digitalImputClock6B.Value != null && digitalImputClock6B.Parameter != null &&
                digitalImputClock6B.Parameter.DataValue != null && digitalImputClock6B.Parameter.DataValue.HasValue)
                return ToDeviceDateAndTime((DateAndTimeTypeBase)digitalImputClock6B.Parameter.DataValue);
            var digitalImputClock4B = this.Registers.GetReadRegister(RegisterCodes.ClockMbus4B) as ClockMbus4B;
            if (digitalImputClock4B != null && digitalImputClock4B.Value != null && digitalImputClock4B.Parameter != null &&
               digitalImputClock4B.Parameter.DataValue != null && digitalImputClock4B.Parameter.DataValue.HasValue)
                return ToDeviceDateAndTime((DateAndTimeTypeBase)digitalImputClock4B.Parameter.DataValue);
            var deviceClock4B = this.Registers.GetReadRegister(RegisterCodes.Clock4B) as Clock4B;
            // The device clocks always give both the date and its time of day from the same
            // DateTime.
            if (deviceClock4B != null && deviceClock4B.Value != null && deviceClock4B.Value.Clock != null)
                return new DeviceDateAndTime(deviceClock4B.Value.Clock.DateAndTime, deviceClock4B.Value.Clock.DateAndTime.TimeOfDay);
            var deviceClock3B = this.Registers.GetReadRegister(RegisterCodes.Clock3B) as Clock3B;
            if (deviceClock3B != null && deviceClock3B.Value != null && deviceClock3B.Value.Date.HasValue)
                return new DeviceDateAndTime(deviceClock3B.Value.Date.Value, deviceClock3B.Value.Date.Value.TimeOfDay);
            var time8B = this.Registers.GetReadRegister(RegisterCodes.ClockMbus2B) as ClockMbus2B;
            if (time8B != null && time8B.Value != null && time8B.Parameter != null &&
                time8B.Parameter.DataValue != null && time8B.Parameter.DataValue.HasValue)
                return ToDeviceDateAndTime((DateAndTimeTypeBase)time8B.Parameter.DataValue);
            return null;
        }

        /// <summary>
        /// Gives the base a collection built for this instance's software type and the current
        /// UnsupportedRegisters list.
        /// </summary>
        protected override RegistersCollection GetRegisters()
        {
            return new RegistersCollection(this._softwareType, this.UnsupportedRegisters);
        }

        /// <summary>
        /// Order matters: status is stored first, then an application error aborts the decode
        /// before the alarm code is taken and before any register is decoded, so the registers keep
        /// whatever they held from the previous frame.
        /// </summary>
        protected override void OnDecode(Frame frame)
        {
            if (this.ReadStatusWmbus != null)
                this.WmbusStatus = new WmbusOmsStatus(this.ReadStatusWmbus.Value);
            var applicationErrorData = frame.ApplicationData as IApplicationErrorData;
            if (applicationErrorData != null)
            {
                this.ApplicationErrorCode = (ApplicationErrorCodes)applicationErrorData.GeneralApplicationError.Value;
                // ApplicationErrorCode is already set when this exception leaves, so a caller can
                // still inspect it after catching.
                throw new Exception(String.Format("application error occurred: {0}", ApplicationErrorCode));
            }
            var applicationAlarmCodeData = frame.ApplicationData as IApplicationAlarmCodeData;
            if (applicationAlarmCodeData != null)
            {
                this.ApplicationAlarmCode = (AlarmCodes)applicationAlarmCodeData.AlarmCode.Value;
            }
            // Register decoding runs last. Its error is thrown only after decoding has finished,
            // so registers decoded before the failure keep their new values.
            this.Registers.Decode(frame);
            if (this.Registers.HasError) {
                throw this.Registers.Error;
            }
        }

        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            return DeviceEvents.StaticAvailableEvents;
        }

        /// <summary>
        /// After the base events, adds one current, occurred alarm for each flag set in
        /// ApplicationAlarmCode. For example, a code with MagneticField and ReverseFlow set yields
        /// exactly those two alarms. Flags are tested one by one, so several alarms can come from a
        /// single code.
        /// </summary>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            base.OnGetEventsDetails(readDate, collection);
            if (this.ApplicationAlarmCode != null)
            {
                // GetOrCreateRegister ensures the DeviceEvents register exists even if no frame
                // has filled it, and its event configuration is used for every alarm below.
                var configurationProvider = (Events.IEventTypeConfigurationProvider)this.Registers.GetOrCreateRegister(RegisterCodes.DeviceEvents);
                if ((this.ApplicationAlarmCode & AlarmCodes.MagneticField) > 0)
                {
                    var @event = collection.GetOrCreateAlarm(configurationProvider.EventConfiguration(global::AT.Models.Events.Types.MagneticField));
                    @event.IsCurrent = true;
                    @event.Occurred = true;
                }
                if ((this.ApplicationAlarmCode & AlarmCodes.MinFlow) > 0)
                {
                    var @event = collection.GetOrCreateAlarm(configurationProvider.EventConfiguration(global::AT.Models.Events.Types.MinFlow));
                    @event.IsCurrent = true;
                    @event.Occurred = true;
                }
                if ((this.ApplicationAlarmCode & AlarmCodes.MaxFlow) > 0)
                {
                    var @event = collection.GetOrCreateAlarm(configurationProvider.EventConfiguration(global::AT.Models.Events.Types.MaxFlow));
                    @event.IsCurrent = true;
                    @event.Occurred = true;
                }
                if ((this.ApplicationAlarmCode & AlarmCodes.ReverseFlow) > 0)
                {
                    var @event = collection.GetOrCreateAlarm(configurationProvider.EventConfiguration(global::AT.Models.Events.Types.ReverseFlow));
                    @event.IsCurrent = true;
                    @event.Occurred = true;
                }
                // The WaterLeakage alarm code maps to the WaterLeak event type.
                if ((this.ApplicationAlarmCode & AlarmCodes.WaterLeakage) > 0)
                {
                    var @event = collection.GetOrCreateAlarm(configurationProvider.EventConfiguration(global::AT.Models.Events.Types.WaterLeak));
                    @event.IsCurrent = true;
                    @event.Occurred = true;
                }
                if ((this.ApplicationAlarmCode & AlarmCodes.ProcessorReset) > 0)
                {
                    var @event = collection.GetOrCreateAlarm(configurationProvider.EventConfiguration(global::AT.Models.Events.Types.ProcessorReset));
                    @event.IsCurrent = true;
                    @event.Occurred = true;
                }
                if ((this.ApplicationAlarmCode & AlarmCodes.Autotest) > 0)
                {
                    var @event = collection.GetOrCreateAlarm(configurationProvider.EventConfiguration(global::AT.Models.Events.Types.Autotest));
                    @event.IsCurrent = true;
                    @event.Occurred = true;
                }
            }
        }

        /// <summary>
        /// Merges logged reads from every source into one dictionary keyed by read date. Profile
        /// reads are added first and a later profile overwrites an earlier one on the same date.
        /// Consumption register reads are then merged into an existing read on the same date or
        /// added as new entries. The result follows the dictionary's enumeration; no date sorting
        /// is done here.
        /// </summary>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            var readsDict = new Dictionary<DateTime, ReadData>();
            //1
            if (this.Registers.MemoryVolumeProfile != null && this.Registers.MemoryVolumeProfile.Value != null)
            {
                FillDictionary(readsDict, this.Registers.MemoryVolumeProfile.Value);
            }
            //2-9
            if (this.Registers.DifProfiles != null)
            {
                foreach (var difProfile in this.Registers.DifProfiles)
                {
                    if (!difProfile.HasError && difProfile.Value != null)
                    {
                        FillDictionary(readsDict, difProfile.Value);
                    }
                }
            }
            //10
            if (this.Registers.ApaProfile != null && !this.Registers.ApaProfile.HasError && this.Registers.ApaProfile.Value != null)
            {
                FillDictionary(readsDict, this.Registers.ApaProfile.Value);
            }
            //set sure reading
            foreach (var kvp in readsDict)
            {
                kvp.Value.SureReading = isSureReading;                
            }
            //11-12
            var energyConsumption = (EnergyConsumption1)this.Registers.GetReadRegister(RegisterCodes.EnergyConsumption1);
            if (energyConsumption != null)
            {
                var consumptionReads = energyConsumption.GetReads(readDate, isSureReading);
                if (consumptionReads != null)
                {
                    foreach (var read in consumptionReads)
                    {
                        //if there is sth logged on readDate, add events to that read
                        if (readsDict.ContainsKey(read.ReadDate))
                        {
                            // Merging copies parameters and events into the read already stored
                            // for that date. It relies on that stored read's Parameters and Events
                            // lists being non-null, and the incoming read object itself is
                            // dropped.
                            if (read.Parameters != null && read.Parameters.Any())
                            {
                                readsDict[read.ReadDate].Parameters.AddRange(read.Parameters);
                            }
                            if (read.Events != null && read.Events.Any())
                            {
                                readsDict[read.ReadDate].Events.AddRange(read.Events);
                            }
                        }
                        else
                        {
                            readsDict.Add(read.ReadDate, read);
                        }
                    }
                }
            }
            //13
            foreach (EnergyConsumptionX register in this.Registers.GetReadRegisters(e => e is EnergyConsumptionX))
            {
                var consumptionRegisterReads = register.GetReads(readDate, isSureReading);
                if (consumptionRegisterReads != null)
                {
                    foreach (var read in consumptionRegisterReads)
                    {
                        // A read on a date already present, whether from a profile, from
                        // EnergyConsumption1 or from another EnergyConsumptionX register, is
                        // merged as in the EnergyConsumption1 loop.
                        if (readsDict.ContainsKey(read.ReadDate))
                        {
                            if (read.Parameters != null && read.Parameters.Any())
                            {
                                readsDict[read.ReadDate].Parameters.AddRange(read.Parameters);
                            }
                            if (read.Events != null && read.Events.Any())
                            {
                                readsDict[read.ReadDate].Events.AddRange(read.Events);
                            }
                        }
                        else
                        {
                            readsDict.Add(read.ReadDate, read);
                        }
                    }
                }
            }
            return readsDict.Values.ToArray();
        }

        /// <summary>
        /// Copies reads into the dictionary, overwriting any read already stored on the same date.
        /// The reads are mutated in place before they are stored.
        /// </summary>
        private void FillDictionary(Dictionary<DateTime, ReadData> result, IList<ReadData> reads)
        {
            for (int i = 0; i < reads.Count; i++)
            {
                ReadData read = reads[i];
                // An annual read stamped on a whole minute is moved to the last second of that
                // minute, unless the minute is zero. For example, 12:30:00 becomes 12:30:59 while
                // 12:00:00 stays unchanged, because AddSeconds(0) keeps it as it is. Its key then
                // differs from a read stamped exactly at 12:30:00.
                if (read.Type == ReadTypes.Annual)
                {
                    if (read.ReadDate.Second == 0)
                    {
                        read.ReadDate = read.ReadDate.Minute == 0 ? read.ReadDate.AddSeconds(0) : read.ReadDate.AddSeconds(59);
                    }
                }
                result[read.ReadDate] = read;
            }
        }

        /// <summary>
        /// Null in gives null out. The date is passed only when the value has a date part and the
        /// time of day only when it has a time part; a missing part becomes null in the result.
        /// </summary>
        private DeviceDateAndTime ToDeviceDateAndTime(DateAndTimeTypeBase value)
        {
            if (value == null)
                return null;
            return new DeviceDateAndTime(value.HasDate && value.Value != null ? value.Value : null,
              value.HasTimeOfDay && value.Value != null ? value.Value.Value.TimeOfDay : (TimeSpan?)null);
        }

        #endregion

        #region Added methods
        /// <summary>
        /// Like the other public frame builders, this one passes the device itself, a value from
        /// GetAcc(), the crypto engine and the AES key to WmbusFrameHelper, which does the actual
        /// encoding.
        /// </summary>
        public Frame GetFrameSndUd1AppReset(byte applicationSelect)
        {
            return WmbusFrameHelper.CreateFrameSnd1UdAppReset(this, this.GetAcc(), applicationSelect, this.CryptoEngine, this.AesKey);
        }

        public Frame GetFrameSndUd2AppReset(byte applicationSelect)
        {
            return WmbusFrameHelper.CreateFrameSndUd2AppReset(this, this.GetAcc(), applicationSelect, this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Shared by both bootloader frames, which differ only in CI field. The page must be
        /// exactly 128 bytes: null throws ArgumentNullException and any other length throws
        /// ArgumentException, both before any frame is built. The frame is created directly as an
        /// OMS FrameSndUd1 with the device's address, Hw, Sw and manufacturer code.
        /// </summary>
        private Frame GetFrameBootloader(CiFieldTypes ciField, byte acc, byte[] accessCode, byte pageNumber, byte[] pageData)
        {
            if (pageData == null) throw new ArgumentNullException("pageData");
            if (pageData.Length != 128) throw new ArgumentException(@"value length must be equal to 128", "pageData");
            var applicationData = new BootloaderApplicationData(ciField, this.AField,
                this.Hw, this.Sw, this.ManufacturerCode, acc, 0,
                new ConfigurationField { EncryptionMode = this.EncryptionMode }, this.CryptoEngine, this.AesKey, accessCode, pageNumber, pageData);
            return new Protocols.Wmbus.Oms.FrameSndUd1(this.AField, Hw, Sw, ManufacturerCode, applicationData, true);
        }

        /// <summary>
        /// Uses CI field 0xB1, while the write-and-verify variant below uses 0xB0.
        /// </summary>
        public Frame GetFrameBootloaderVerification(byte[] accessCode, byte pageNumber, byte[] pageData)
        {
            return GetFrameBootloader(CiFieldTypes.ManufacturerSpecyfic_0xB1, this.GetAcc(), accessCode, pageNumber, pageData);
        }

        public Frame GetFrameBootloaderWriteAndVerification(byte[] accessCode, byte pageNumber, byte[] pageData)
        {
            return GetFrameBootloader(CiFieldTypes.ManufacturerSpecyfic_0xB0, this.GetAcc(), accessCode, pageNumber, pageData);
        }

        public Frame GetFrameSndUd1ClockSync(TcFields tcField, SystemClock systemClock)
        {
            return WmbusFrameHelper.CreateFrameSndUd1ClockSync(this, this.GetAcc(), tcField, systemClock, this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Fixes the TC field to SetTime; other TC values are reached through
        /// GetFrameSndUd1ClockSync directly.
        /// </summary>
        public Frame GetFrameSndUd1SetClock(SystemClock systemClock)
        {
            return GetFrameSndUd1ClockSync(TcFields.SetTime, systemClock);
        }

        public Frame GetFrameSndUd2ClockSync(TcFields tcField, SystemClock systemClock)
        {
            return WmbusFrameHelper.CreateFrameSndUd2ClockSync(this, this.GetAcc(), tcField, systemClock, this.CryptoEngine, this.AesKey);
        }

        public Frame GetFrameSndUd2SetClock(SystemClock systemClock)
        {
            return GetFrameSndUd2ClockSync(TcFields.SetTime, systemClock);
        }

        /// <summary>
        /// Despite the generic name, the helper it calls builds an alarm request frame.
        /// </summary>
        public Frame GetFrameReqUd1()
        {
            return WmbusFrameHelper.CreateFrameReqUd1AlarmRequest(this, this.GetAcc(), this.CryptoEngine, this.AesKey);
        }

        public Frame GetFrameReqUd2ReadRequest()
        {
            // Builds a long-header request with CI field TransportLayerToDevice_0x80 and null in
            // the argument position after the access value.
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.TransportLayerToDevice_0x80, this.GetAcc(), null, this.CryptoEngine, this.AesKey);
        }

        public Frame GetFrameSndNke()
        {
            return WmbusFrameHelper.CreateFrameSndNke(this, GetAcc(), this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Both lists are turned into register parameters first, so a read-only register in the
        /// write list throws AtRegisterIsReadOnlyException before any frame is built. A null list
        /// stays null and is passed on as such.
        /// </summary>
        public Frame GetFrameSndUd1ToWrite(IEnumerable<byte> numbersOfRegistersToWrite, IEnumerable<byte> numbersOfRegistersToSelectForReadout)
        {
            var parametersToWrite = GetParametersToWrite(numbersOfRegistersToWrite);
            var parametersToSelectForReadout = GetParametersToSelectForReadout(numbersOfRegistersToSelectForReadout);
            return GetFrameSndUd1ToWrite(parametersToWrite, parametersToSelectForReadout);
        }

        public Frame GetFrameSndUd2ToWrite(IEnumerable<byte> numbersOfRegistersToWrite, IEnumerable<byte> numbersOfRegistersToSelectForReadout)
        {
            var parametersToWrite = GetParametersToWrite(numbersOfRegistersToWrite);
            var parametersToSelectForReadout = GetParametersToSelectForReadout(numbersOfRegistersToSelectForReadout);
            return GetFrameSndUd2ToWrite(parametersToWrite, parametersToSelectForReadout);
        }

        /// <summary>
        /// Get parameter for meter fabrical number register
        /// </summary>
        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            // Returns null when no IdentificationNo register has been read. Otherwise its value is
            // written with the invariant culture, so the text does not depend on the machine's
            // locale.
            var serialNumberRegister = this.Registers.GetReadRegister(RegisterCodes.IdentificationNo) as IdentificationNo;
            if (serialNumberRegister == null)
                return null;
            var value = serialNumberRegister.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return new Alphanumeric(AT.Models.Parameters.Types.Imsi, value, "1");
        }
        protected Frame GetFrameSndUd2ToWrite(IEnumerable<Parameter> parametersToWrite, IEnumerable<Parameter> parametersToSelectForReadout)
        {
            return WmbusFrameHelper.CreateFrameSndUd2ToWrite(this, this.GetAcc(), parametersToWrite, parametersToSelectForReadout, this.CryptoEngine, this.AesKey);
        }

        protected Frame GetFrameSndUd1ToWrite(IEnumerable<Parameter> parametersToWrite, IEnumerable<Parameter> parametersToSelectForReadout)
        {
            return WmbusFrameHelper.CreateFrameSndUd1ToWrite(this, this.GetAcc(), parametersToWrite, parametersToSelectForReadout, this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Null in gives null out. Any read-only register number aborts the whole list with
        /// AtRegisterIsReadOnlyException rather than being silently dropped.
        /// </summary>
        private IEnumerable<Parameter> GetParametersToWrite(IEnumerable<byte> numbersOfRegistersToWrite)
        {
            if (numbersOfRegistersToWrite == null)
                return null;
            return GetParameters(numbersOfRegistersToWrite, r =>
            {
                if (r.IsReadOnly)
                    throw new AtRegisterIsReadOnlyException(r.Number);
                return true;
            });
        }

        private IEnumerable<Parameter> GetParametersToSelectForReadout(IEnumerable<byte> numbersOfRegistersToSelectForReadout)
        {
            if (numbersOfRegistersToSelectForReadout == null)
                return null;
            // Accepts every register, read-only ones included, since these are only selected for
            // readout and not written.
            return GetParameters(numbersOfRegistersToSelectForReadout, r => true);

        }

        /// <summary>
        /// Keeps the input order and adds one parameter per number, so a number listed twice yields
        /// its parameter twice. An unknown number throws AtException with RegisterNotFound,
        /// aborting the whole list. The validators used here either return true or throw, so every
        /// number that passes ends up in the result.
        /// </summary>
        private IList<Parameter> GetParameters(IEnumerable<byte> numbers, Func<IRegister, bool> validate)
        {
            var parameters = new List<Parameter>();
            foreach (var number in numbers)
            {
                // GetOrCreateRegister can create a register that no frame has filled, so its
                // Parameter reflects whatever that new register holds. The result is cast directly
                // to IWmbusRegister.
                var register = (IWmbusRegister)this.Registers.GetOrCreateRegister(number);
                if (register == null)
                    throw new AtException(AtErrorCodes.RegisterNotFound);
                if (validate(register))
                    parameters.Add(register.Parameter);
            }
            return parameters;
        }
        #endregion
    }
}
