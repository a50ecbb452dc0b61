/*
 * Base for wireless M-Bus terminal devices, plus a small helper that splits a device clock into
 * date and time of day. Decode runs first: DecodeHeader copies version and address data from the
 * frame header and checks manufacturer and hardware, then the application data is decoded, decoded
 * again with the device AES key when decryption failed, and handed to OnDecode; failures are
 * stored in Error rather than thrown. GetReads then asks subclasses for the device clock, instant
 * and logged reads, and attaches status, version, clock and fabrication-number parameters plus the
 * alarms built by GetEventsDetails.
 */
using Frame = AT.Communication.Protocols.Wmbus.Frame;
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Exceptions;
using AT.Communication.Interfaces;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Reads;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using Apt.Utils;
using Types = AT.Models.Events.Types;
using ParameterTypes = AT.Models.Parameters.Types;
using DateTime = System.DateTime;

#endregion

namespace AT.Communication.Devices.Wmbus
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Holds a device clock as a date normalised to midnight and an optional separate time of day.
    /// </summary>
    public class DeviceDateAndTime
    {
        #region Properties

        public DateTime? Date { get; private set; }

        public TimeSpan? TimeOfDay { get; private set; }

        public DateTime DateAndTime
        {
            get
            {
                // Throws when Date is null, since Date.Value is read on both paths; with no time
                // of day the result is midnight of Date.
                if (TimeOfDay.HasValue)
                    return Combine(Date.Value, TimeOfDay.Value);
                return Date.Value;
            }
        }

        #endregion

        #region Ctors

        public DeviceDateAndTime(DateTime? date, TimeSpan? timeOfDay)
        {
            // The time part is stripped so Date always holds midnight; a date at 14:30 is stored
            // as midnight of the same day.
            Date = date == null ? (DateTime?) null : date.Value.Add(-date.Value.TimeOfDay);
            TimeOfDay = timeOfDay;
        }

        #endregion

        /// <summary>
        /// Replaces the time part of date with time: a date at 14:30 combined with 08:15 gives the
        /// same day at 08:15, and a span of 25 hours would run into the next day.
        /// </summary>
        public static DateTime Combine(DateTime date, TimeSpan time)
        {
            DateTime result = date.Add(-date.TimeOfDay);
            result = result.Add(time);
            return result;
        }
    }

    #region Using Directives

    #endregion

    /// <summary>
    /// Subclasses supply device identity, register collection, clock and reads; this class drives
    /// decoding, matching and alarm building around them.
    /// </summary>
    public abstract class TerminalDeviceBase : DeviceBase, IWmbusDevice, Interfaces.IDevice, ITerminalDevice
    {
        #region Constants

        #endregion

        #region Fields

        /// <summary>
        /// Version and manufacturer values as last copied from a frame header; they stay null until
        /// DecodeHeader sees a header without errors.
        /// </summary>
        protected byte? ReadSw;
        protected byte? ReadHw;
        protected string ReadMField;

        private byte? _sw;

        /// <summary>
        /// Status of the last decoded application data header; it keeps its earlier value when a
        /// frame carries no such header.
        /// </summary>
        protected StatusCodes? ReadStatusWmbus;
        /// <summary>
        /// Set by Decode when the final failure was an invalid encryption key; GetEventsDetails
        /// then reports the key error alarm in place of clock, logged-read and register alarms.
        /// </summary>
        private bool _invalidDecryptionKey;

        protected CryptoEngineBase CryptoEngine;

        private TimeSpan? _timeSynchronizationThreshold;
        /// <summary>
        /// Static, so one counter is shared by every device instance.
        /// </summary>
        private static byte _acc;
        private RegistersCollection _registersInstance;
        private uint _radioNumber;
        private byte[] _cryptographicKey;
        private IEnumerable<Types> _availableEvents;

        #endregion

        #region Properties

        public decimal? Afc { get; set; }

        public decimal? Rssi { get; set; }

        public abstract IEnumerable<byte> SupportedSw { get; }

        public abstract TypeOfConfigurationSecurity ConfigurationSecurity { get; }

        public abstract uint MinRadioNumber { get; }

        public abstract uint MaxRadioNumber { get; }

        public abstract string ManufacturerCode { get; }

        public abstract MeterTypes MeterType { get; }

        public abstract EncryptionModes EncryptionMode { get; }

        public abstract ICollection<byte> AvailableRegistersToAlarms { get; }

        public virtual ICollection<byte> AvailablesRegisters
        {
            get { return Registers.AvailableRegistersNumbers; }
        }

        public virtual IEnumerable<Types> AvailableEvents
        {
            get
            {
                // Built once and cached, so later calls never consult OnGetAvailableEvents again;
                // the five base alarms are always present and the HashSet drops duplicate subclass
                // additions.
                if (_availableEvents == null)
                {
                    var tmpAvailableEvents = new HashSet<Types>
                                             {
                                                 Types.DeviceGeneralAlarm,
                                                 Types.AlarmBatteryEndOfLife,
                                                 Types.AlarmDeviceInvalidDateTime,
                                                 Types.AlarmDeviceNoDateTime,
                                                 Types.AlarmDeviceInvalidLoggedData
                                             };
                    IEnumerable<Types> additionalAvailableEvents = OnGetAvailableEvents();
                    if (additionalAvailableEvents != null)
                        foreach (Types availableEvent in additionalAvailableEvents)
                            if (!tmpAvailableEvents.Contains(availableEvent))
                                tmpAvailableEvents.Add(availableEvent);
                    tmpAvailableEvents.ToList().Sort(new TypesComparer());
                    _availableEvents = tmpAvailableEvents;
                }
                return _availableEvents;
            }
        }

        protected abstract RegistersCollection GetRegistersBaseCollection();
        protected abstract IEnumerable<Types> OnGetAvailableEvents();

        internal virtual IEnumerable<IEvent> GetEventsDetails(DateTime readDate, ReadData[] loggedReads)
        {
            var eventsCollection = new EventsCollection();
            // The key error replaces the clock, logged-read and register checks, but the status
            // bits held in ReadStatusWmbus are still applied afterwards.
            if (_invalidDecryptionKey)
            {
                Event eventAlarm = eventsCollection.GetOrCreateAlarm(Types.ErrorDecryptionKey);
                eventAlarm.IsCurrent = true;
                eventAlarm.Occurred = true;
            }
            else
            {
                GetDeviceReadDateAlarms(readDate, loggedReads, eventsCollection);
                OnGetEventsDetails(readDate, eventsCollection);
            }
            if (ReadStatusWmbus.HasValue && ReadStatusWmbus.Value != StatusCodes.NoErrr)
            {
                // AbnormalConditionAlarm maps to the general alarm and IsPowerLow to battery end
                // of life; both may be set at once.
                if (EnumExtensionT<StatusCodes>.IsSet(StatusCodes.AbnormalConditionAlarm, ReadStatusWmbus.Value))
                {
                    Event dataChangedEvent = eventsCollection.GetOrCreateAlarm(Types.DeviceGeneralAlarm);
                    dataChangedEvent.IsCurrent = true;
                    dataChangedEvent.Occurred = true;
                }
                if (EnumExtensionT<StatusCodes>.IsSet(StatusCodes.IsPowerLow, ReadStatusWmbus.Value))
                {
                    Event batteryEvent = eventsCollection.GetOrCreateAlarm(Types.AlarmBatteryEndOfLife);
                    batteryEvent.IsCurrent = true;
                    batteryEvent.Occurred = true;
                }
            }
            // Runs last so it also checks the alarms added above.
            ValidateEvents(eventsCollection);
            return eventsCollection.Cast<IEvent>().ToList();
        }

        /// <summary>
        /// Only the first invalid event is reported, with its DevicePath; the alarm is added after
        /// the loop so the collection is not changed while it is being enumerated.
        /// </summary>
        private void ValidateEvents(EventsCollection eventsCollection)
        {
            Event invalidEvent = null;
            foreach (Event eventData in eventsCollection)
            {
                if (!eventData.IsValid())
                {
                    invalidEvent = eventData;
                    break;
                }
            }
            if (invalidEvent != null)
            {
                Event idvEvent = eventsCollection.GetOrCreateAlarm(Types.AlarmIdvEventError, invalidEvent.DevicePath);
                idvEvent.Occurred = true;
                idvEvent.IsCurrent = true;
            }
        }

        public virtual byte[] AField
        {
            // The getter encodes RadioNumber; the setter decodes and passes through the
            // RadioNumber range check, so an out-of-range address throws
            // ArgumentOutOfRangeException.
            get { return EncodeAField(RadioNumber); }
            set { RadioNumber = DecodeAField(value); }
        }

        public RegistersCollection Registers
        {
            // Created from the subclass on first access and cached; a null result is not cached,
            // so the subclass is asked again next time.
            get { return _registersInstance ?? (_registersInstance = GetRegistersBaseCollection()); }
        }

        #region IWmbusDevice Members

        public System.Exception Error { get; protected set; }

        public bool HasError { get { return Error != null; } }

        public byte[] MField
        {
            get
            {
                byte[] bytes = AT.Communication.Protocols.Wmbus.Data.MField.GetBytes(ManufacturerCode);
                // Bit 7 of the last manufacturer byte is set only when MFieldCodingBit is true, so
                // a last byte of 0x05 becomes 0x85.
                if (bytes.Count() > 0 && MFieldCodingBit)
                    bytes[bytes.Count() - 1] = (byte) (bytes[bytes.Count() - 1] | (MFieldCodingBit ? 1 << 7 : 0));
                return bytes;
            }
        }

        /// <summary>
        ///   Ustawia lub pobiera adres wstęwny radia.
        /// </summary>
        /// <value> The fabrical number. </value>
        public virtual uint RadioNumber
        {
            get { return _radioNumber; }
            set
            {
                // Both bounds are inclusive.
                if (MaxRadioNumber < value || MinRadioNumber > value)
                    throw new ArgumentOutOfRangeException("RadioNumber",
                                                          string.Format("value {0} is out of range <{1}, {2}>",
                                                                        value, MinRadioNumber, MaxRadioNumber));
                _radioNumber = value;
            }
        }

        #endregion

        #endregion

        #region Ctors

        protected TerminalDeviceBase(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine,
                                     byte[] cryptographicKey)
        {
            _timeSynchronizationThreshold = timeSynchronizationThreshold;
            CryptoEngine = cryptoEngine;
            _cryptographicKey = cryptographicKey;
            // The key must be 16 bytes (128 bits) or null; null makes AesKey fall back to
            // DefaultAesKey.
            if (cryptographicKey != null && cryptographicKey.Length != 128/8)
                throw new ArgumentException("cryptographicKey has invalid length");
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return string.Format("Device: type {0} model: {1} , RadioNumber: {2}", Type, Model, RadioNumber);
        }

        protected uint DecodeAField(byte[] aField)
        {
            // With MFieldCodingBit the bytes are read as a plain binary number; otherwise four BCD
            // bytes give two decimal digits each, so at most 99999999.
            if (MFieldCodingBit)
                return aField.ToUInt32(0, true);
            return Apt.Utils.Conversion.Bcd.ToUInt32(aField, 0, 4, true);
        }

        protected byte[] EncodeAField(uint deviceNumber)
        {
            // Mirrors DecodeAField with the same coding choice, so an address encoded here decodes
            // back to the same number.
            if (MFieldCodingBit)
                return deviceNumber.GetBytes(true);
            return Apt.Utils.Conversion.Bcd.GetBytes((int) deviceNumber, true);
        }

        protected byte GetAcc()
        {
            // Pre-increment: the first call returns 1, and the byte cast wraps 255 back to 0.
            return _acc = (byte) (_acc + 1);
        }

        protected override void OnDisposing()
        {
            if (_registersInstance != null) _registersInstance.Dispose();
        }

        public virtual bool IsMatched(Header header)
        {
            if (header == null)
                throw new ArgumentNullException("header");
            // Unlike setting AField, this decodes the address without the range check and leaves
            // RadioNumber unchanged.
            var radioNumber = DecodeAField(header.AField);
            return IsMatched(header.Hw, header.Sw, radioNumber);
        }

        public bool IsMatched(byte hw, byte sw, uint readioNumber)
        {
            // Matches only when the hardware version equals Hw, the software version is among
            // SupportedSw and the address equals RadioNumber.
            return Hw == hw && SupportedSw.Contains(sw) && RadioNumber == readioNumber;
        }

        public virtual void DecodeHeader(Header header)
        {
            if (header == null)
                throw new ArgumentNullException("header");
            try
            {
                // Error is cleared first, so a header flagged HasError leaves the device with no
                // error and with its previous read values.
                Error = null;
                if (!header.HasError)
                {
                    ReadHw = header.Hw;
                    ReadSw = header.Sw;
                    ReadMField = header.MField;
                    // The address is applied before the manufacturer and hardware checks, so
                    // RadioNumber changes even when those checks then fail.
                    AField = header.AField;
                    if (ManufacturerCode != header.MField)
                        throw
                            new Exception(
                                string.Format(
                                    "Invalid M-Field doesn`t match! [header M-Field: {0}; manufacturerCode: {1}]",
                                    header.MField, ManufacturerCode));
                    if (Hw != header.Hw)
                        throw
                            new Exception(string.Format("Hardware version doesn`t match! [header Hw: {0}; Hw: {1}]",
                                                        header.Hw, Hw));
                }
            }
            catch (Exception ex)
            {
                // Failures, including the address range check, are kept in Error instead of
                // propagating; Decode then skips the payload.
                Error = ex;
                return;
            }
        }

        private void TryDecryptFrame(Frame frame)
        {
            // Only the two AES CBC modes get a second attempt: when an OMS frame failed for a
            // missing or wrong key, the device key is applied and the payload decoded again.
            if ((EncryptionMode == EncryptionModes.AesCbcIv) ||
                (EncryptionMode == EncryptionModes.AesCbcVZmienny))
            {
                var omsFrame = frame as AT.Communication.Protocols.Wmbus.Oms.Frame;
                if (omsFrame != null && omsFrame.HasError && omsFrame.Exception is AtException)
                {
                    var ex = (AtException) omsFrame.Exception;
                    AtErrorCodes ec = ex.ErrorCode;
                    if ((ec == AtErrorCodes.InvalidEncryptionKey) || (ec == AtErrorCodes.NoEncryptionKey))
                    {
                        omsFrame.SetAesKey(AesKey);
                        omsFrame.DecodeApplicationData();
                    }
                }
            }
            // Whatever mode was used, a remaining invalid-key error is rethrown so Decode can flag
            // it; other errors, including a still missing key, let decoding continue to OnDecode.
            if (frame.HasError && frame.Exception is AtException)
            {
                AtErrorCodes atErrorCodes = ((AtException) frame.Exception).ErrorCode;
                if (atErrorCodes == AtErrorCodes.InvalidEncryptionKey)
                    throw frame.Exception;
            }
        }

        public byte[] AesKey
        {
            get { return _cryptographicKey ?? DefaultAesKey; }
            set { _cryptographicKey = value; }
        }

        protected virtual byte[] DefaultAesKey
        {
            get { return new byte[128/8]; }
        }

        public TimeSpan TimeSynchronizationThreshold
        {
            get
            {
                // The constructor value takes precedence; otherwise
                // DefaultSynchronizationThreshold, 23:59:59, is used.
                if (_timeSynchronizationThreshold.HasValue)
                    return _timeSynchronizationThreshold.Value;
                return DefaultSynchronizationThreshold;
            }
            protected set { _timeSynchronizationThreshold = value; }
        }

        public virtual TimeSpan DefaultSynchronizationThreshold
        {
            get { return new TimeSpan(23, 59, 59); }
        }

        /// <summary>
        /// Logged reads older than this many months before the read date raise the invalid logged
        /// data alarm.
        /// </summary>
        protected virtual int DefaultLastLoggedReadMonthCountSynchronizationThreshold
        {
            get { return 1; }
        }

        public virtual void Decode(Frame frame)
        {
            // The key flag is reset before the null check, so a previous frame's key error never
            // carries over.
            _invalidDecryptionKey = false;
            if (frame == null)
                throw new ArgumentNullException("frame");

            DecodeHeader(frame.Header);

            // The payload is decoded only when the header passed; any exception below is stored in
            // Error, and an invalid key also sets the key flag.
            if (!HasError)
                try
                {
                    if (frame.ApplicationData == null) frame.DecodeApplicationData();
                    if (frame.HasError)
                        TryDecryptFrame(frame);
                    if (frame.ApplicationData != null && frame.ApplicationData.Header is IApplicationDataHeader)
                        ReadStatusWmbus = (StatusCodes) ((IApplicationDataHeader) frame.ApplicationData.Header).Status;
                    OnDecode(frame);
                }
                catch (Exception ex)
                {
                    Error = ex;
                    var atException = ex as AtException;
                    if (atException != null)
                    {
                        AtErrorCodes ec = atException.ErrorCode;
                        if (ec == AtErrorCodes.InvalidEncryptionKey)
                            _invalidDecryptionKey = true;
                    }
                }
        }

        protected abstract void OnDecode(Frame frame);

        public abstract bool IsRotaryRegister { get; }

        private void GetDeviceReadDateAlarms(DateTime readDate, ReadData[] loggedReads, EventsCollection collection)
        {
            DeviceDateAndTime deviceDateAndTime = GetDeviceDateTime();
            // With no device date a no-date alarm is raised; with a date but no time of day,
            // midnight of that date is compared with readDate.
            if (deviceDateAndTime != null && deviceDateAndTime.Date.HasValue)
            {
                DateTime? deviceDate =
                    deviceDateAndTime.TimeOfDay.HasValue
                        ? DeviceDateAndTime.Combine(deviceDateAndTime.Date.Value, deviceDateAndTime.TimeOfDay.Value)
                        : deviceDateAndTime.Date;
                if (!deviceDate.Value.AreSynchronized(readDate, TimeSynchronizationThreshold))
                {
                    Event invalidDateAlarm = collection.GetOrCreateAlarm(Types.AlarmDeviceInvalidDateTime);
                    invalidDateAlarm.Occurred = true;
                    invalidDateAlarm.IsCurrent = true;
                }
            }
            else
            {
                Event noDateAlarm = collection.GetOrCreateAlarm(Types.AlarmDeviceNoDateTime);
                noDateAlarm.Occurred = true;
                noDateAlarm.IsCurrent = true;
            }
            if (loggedReads != null && loggedReads.Length > 0)
            {
                // With the default one-month value, the newest logged read must lie between one
                // calendar month before readDate and readDate itself; a read stamped after
                // readDate also raises the alarm.
                var maxLoggedReadDate = loggedReads.Max(r => r.ReadDate);
                if (maxLoggedReadDate > readDate ||
                    maxLoggedReadDate < readDate.AddMonths(-1*DefaultLastLoggedReadMonthCountSynchronizationThreshold))
                {
                    Event invalidLoggedDataAlarm = collection.GetOrCreateAlarm(Types.AlarmDeviceInvalidLoggedData);
                    invalidLoggedDataAlarm.Occurred = true;
                    invalidLoggedDataAlarm.IsCurrent = true;
                }
            }
        }

        public virtual ReadData[] GetReads(DateTime readDate)
        {
            DeviceDateAndTime deviceDateAndTime = GetDeviceDateTime();
            List<ReadData> reads = new List<ReadData>();
            ReadData instantRead;
            DateTime instantReadTime;
            ReadData[] loggedReads = null;

            // A device date makes the reading sure; its time of day falls back to readDate's when
            // the device sent none.
            bool sureReading = deviceDateAndTime != null && deviceDateAndTime.Date.HasValue;
            Int32 mask = 0;

            // Three cases: clock in sync gives an instant read at device time plus logged reads
            // marked sure; clock out of sync gives an instant read at readDate and no logged
            // reads; no device date gives an instant read at readDate and logged reads marked not
            // sure.
            if (sureReading)
            {
                var hasTime = deviceDateAndTime.TimeOfDay.HasValue;
                DateTime? deviceDate =
                    DeviceDateAndTime.Combine(deviceDateAndTime.Date.Value,
                                              hasTime ? deviceDateAndTime.TimeOfDay.Value : readDate.TimeOfDay);
                if (deviceDate.Value.AreSynchronized(readDate, TimeSynchronizationThreshold))
                {
                    instantReadTime = deviceDate.Value;
                    instantRead = OnGetInstantRead(instantReadTime);
                    loggedReads = OnGetLoggedReads(deviceDate.Value, true);
                }
                else
                {
                    instantReadTime = readDate;
                    instantRead = OnGetInstantRead(instantReadTime);
                }
            }
            else
            {
                instantReadTime = readDate;
                instantRead = OnGetInstantRead(instantReadTime);
                loggedReads = OnGetLoggedReads(instantReadTime, false);
            }

            // A subclass may return null; an empty instant read keeps the steps below working.
            if (instantRead == null)
                instantRead = new ReadData(instantReadTime, ReadTypes.Instant, new List<ParameterBase>());

            if (ReadStatusWmbus != null)
                instantRead.Parameters.Add(new Numeric(ParameterTypes.DeviceReadStatusWMBus, (decimal) ReadStatusWmbus, null));

            if (mask == 0)
                instantRead.Events = GetEventsDetails(readDate, loggedReads).ToList();

            // Logged reads are kept only when no invalid logged data alarm was raised for them.
            if (loggedReads != null && loggedReads.Length > 0)
                if (instantRead.Events.Any(e => e.Type == Types.AlarmDeviceInvalidLoggedData) == false)
                    reads.AddRange(loggedReads);

            // Values supplied by the subclass take precedence; header versions are added only when
            // absent.
            if (instantRead.Parameters.All(e => e.Type != ParameterTypes.DeviceSw) && ReadSw != null)
                instantRead.Parameters.Add(new Numeric(ParameterTypes.DeviceSw, (decimal) ReadSw, null));

            if (instantRead.Parameters.All(e => e.Type != ParameterTypes.DeviceHw) && ReadHw != null)
                instantRead.Parameters.Add(new Numeric(ParameterTypes.DeviceHw, (decimal) ReadHw, null));

            instantRead.SureReading = sureReading;

            // DateAndTime is midnight of Date when the device sent no time of day, unlike the
            // readDate time used for the instant read above.
            if (deviceDateAndTime != null)
                if (deviceDateAndTime.Date != null)
                    if (instantRead.Parameters.Any(p => p.Type == ParameterTypes.DeviceDateAndTime) == false)
                    {
                        AT.Models.Parameters.DateTime deviceDateParam =
                            new AT.Models.Parameters.DateTime(ParameterTypes.DeviceDateAndTime, deviceDateAndTime.DateAndTime);
                        instantRead.Parameters.Add(deviceDateParam);
                    }

            // The instant read always comes first in the result, ahead of any logged reads.
            reads.Insert(0, instantRead);

            if (reads.Count > 0)
            {
                // The same fabrication number parameter is added to every read that lacks one.
                Alphanumeric meterFabricalNumber = GetParameterMeterFabricalNumber();
                if (meterFabricalNumber != null)
                    foreach (ReadData read in reads)
                    {
                        if (read.Parameters.Any(p => p.Type == ParameterTypes.MeterFabricalNumber) == false)
                            read.Parameters.Add(meterFabricalNumber);
                    }
                return reads.ToArray();
            }
            return null;
        }

        protected abstract bool AreLoggedReadsReceived();

        protected abstract ReadData OnGetInstantRead(DateTime readDate);

        public void Decode(AT.Communication.Protocols.Frames.FrameBase frame)
        {
            // An explicit cast: a frame of another type throws InvalidCastException, while null
            // reaches the ArgumentNullException check in Decode.
            Decode((Frame) frame);
        }

        public void Clear()
        {
        }

        protected abstract void OnGetEventsDetails(DateTime readDate, EventsCollection collection);

        /// <summary>
        /// isSureReading is true when the device clock was in sync with the read date and false
        /// when the device sent no date.
        /// </summary>
        protected abstract ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading);

        protected abstract Alphanumeric GetParameterMeterFabricalNumber();

        #endregion

        #region Protected Methods

        /// <summary>
        /// A null result or a null Date means the device reported no clock, which raises the
        /// no-date alarm and marks the reading not sure.
        /// </summary>
        protected abstract DeviceDateAndTime GetDeviceDateTime();

        #endregion

        internal virtual RegistersBeforeWriteValidator[] Validators
        {
            get { return null; }
        }

        public virtual bool MFieldCodingBit
        {
            get
            {
                // True only for one manufacturer code; it also switches A-field coding between
                // binary and BCD.
                if (ManufacturerCode == "APT")
                    return true;
                return false;
            }
        }

        public override byte Sw
        {
            get
            {
                // Reading Sw before it is set throws; the setter accepts only values listed in
                // SupportedSw.
                if (_sw.HasValue == false)
                    throw new Exception("Sw is not set");
                return _sw.Value;
            }
            set
            {
                if (SupportedSw.Contains(value) == false)
                    throw new NotSupportedException(string.Format("Sw {0} is not supported", value));
                _sw = value;
            }
        }
    }
}
