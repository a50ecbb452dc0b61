/*
 * Models a water meter configuration as a set of optional fields, each tied to one bit of a
 * ConfigurationDataSelectionSettings flag set that the field's private setter raises, so the flags
 * record which fields have been assigned. Values come in through the constructor, which copies the
 * non-null members of up to six parameter groups, or through Decode, which reads a 160-byte block
 * at fixed offsets, optionally preceded by a 5-byte flag header. Encode writes that header and
 * then appends only the flagged fields, one after another. Clone copies fields and flags directly
 * and can then override the time, volume and measurement device number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Devices.MiveTro.Data;
using AT.Communication.Devices.MiveTro.Data.Groups.Configuration;
using AT.Communication.Devices.MiveTro.Enums;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using CustomerLocation = AT.Communication.Devices.MiveTro.Enums.CustomerLocation;
using WorkMode = AT.Communication.Devices.MiveTro.Enums.WorkMode;

namespace AT.Communication.Devices.MiveTro.ManufacturerSpecificStructures
{
    /// <summary>
    /// Class representing a configuration of a water meter.
    /// </summary>
    public class Configuration
    {
        #region Fields
        /// <summary>
        /// Backing fields for the properties below. Only Clone writes them directly; every other
        /// write goes through a property setter, which also raises the matching bit in
        /// ConfigurationDataSelectionSettings. A value placed here without the setter therefore
        /// keeps its flag clear, and Encode skips it.
        /// </summary>
        private ushort _settingsNumber;
        private uint _measurementDeviceFactoryNumber;
        private uint _communicationDeviceFactoryNumber;
        private uint _customerNumber;
        private CustomerLocation _customerLocation;
        private WaterMeterModel _waterMeterModel;
        private uint _volume;
        private WaterMeter _waterMeter;
        private WorkMode _workMode;
        private RadioExploitationProfile _radioExploitationProfile;
        private RadioFactoryProfile _radioFactoryProfile;
        private RadioFastAccess _radioFastAccess;
        private ControlStateConfiguration _controlStateConfiguration;
        private TransmissionSettings _transmissionSettings;
        private Schedule _schedule;
        /// <summary>
        /// These three stay null until assigned and afterwards hold a ReadOnlyCollection wrapper;
        /// their getters return an empty array in place of null, so readers never see null.
        /// </summary>
        private IList<Register> _mbus;
        private IList<Register> _apa;
        private IList<Register> _apaDiagnostic;
        private Events _apaEvents;
        /// <summary>
        /// Null until assigned, then a read-only wrapper over the key bytes; the wire format
        /// reserves 16 bytes for it.
        /// </summary>
        private IList<byte> _aesKey;
        private ProfileDay _profileDay;
        private ProfileSize _profileSize;
        private Events _eventReset;
        /// <summary>
        /// Single-byte thresholds are stored and sent as raw bytes with no wrapper type, as are
        /// AccessErrorThreshold and the two ushort thresholds that follow.
        /// </summary>
        private byte _strongLightingThreshold;
        private NoFlowThreshold _noFlowThreshold;
        private MinFlowThreshold _minFlowThreshold;
        private MaxFlowThreshold _maxFlowThreshold;
        private ReverseFlowThreshold _reverseFlowThreshold;
        private WaterLeakageThreshold _waterLeakageThreshold;
        private LowBatteryVoltageThreshold _lowBatteryVoltageThreshold;
        private ushort _workingTimeExceedBatteryLifeThreshold;
        private ushort _batteryPowerOverflowThreshold;
        private byte _accessErrorThreshold;
        private Autoreset _autoreset;
        private LegalizationDate _legalizationDate;
        private RtcTime _time;
        #endregion

        #region Properties
        /// <summary>
        /// Select configuration data by flags format.
        /// </summary>
        public ConfigurationDataSelectionSettings ConfigurationDataSelectionSettings { get; private set; }
        /// <summary>
        /// Settings number.
        /// </summary>
        public ushort SettingsNumber
        {
            // The number and its SettingsNumberType are packed together by the SettingsNumber data
            // type into the block's first two bytes, offset 0; this getter returns only the
            // number.
            get { return _settingsNumber; }
            private set
            {
                // Raising the flag marks the field as present for Encode. Nothing in this class
                // ever clears a bit, so once any setter has run, its field stays selected for the
                // life of the object, and in any clone made from it.
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.SettingsNumber;
                _settingsNumber = value;
            }
        }
        /// <summary>
        /// Current settings number type.
        /// </summary>
        public SettingsNumberType SettingsNumberType { get; private set; }
        /// <summary>
        /// Factory number of the measurement device.
        /// </summary>
        public uint MeasurementDeviceFactoryNumber
        {
            // Carried as 4 BCD bytes at offset 2, so eight decimal digits: the value 12345678 goes
            // out as the digit pairs 12, 34, 56 and 78, in the byte order the Bcd helper's flag
            // selects. Values above 99999999 have no 8-digit form.
            get { return _measurementDeviceFactoryNumber; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.MeasurementDeviceFactoryNumber;
                _measurementDeviceFactoryNumber = value;
            }
        }
        /// <summary>
        /// Factory number of the communication device.
        /// </summary>
        public uint CommunicationDeviceFactoryNumber
        {
            // Same 4-byte BCD form as the measurement device number, at offset 6.
            get { return _communicationDeviceFactoryNumber; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.CommunicationDeviceFactoryNumber;
                _communicationDeviceFactoryNumber = value;
            }
        }
        /// <summary>
        /// Customer number.
        /// </summary>
        public uint CustomerNumber
        {
            // Plain 32-bit integer at offset 10, not BCD like the two factory numbers before it.
            get { return _customerNumber; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.CustomerNumber;
                _customerNumber = value;
            }
        }
        /// <summary>
        /// Customer location.
        /// </summary>
        public CustomerLocation CustomerLocation {
            // Two bytes at offset 14; Decode reads them as a signed 16-bit value before the enum
            // cast.
            get { return _customerLocation; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.CustomerLocation;
                _customerLocation = value;
            }
        }
        /// <summary>
        /// Model of the water meter.
        /// </summary>
        public WaterMeterModel WaterMeterModel
        {
            // Two bytes at offset 16, laid out by WaterMeterModel's own Encode and Decode.
            get { return _waterMeterModel; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.WaterMeterModel;
                _waterMeterModel = value;
            }
        }
        /// <summary>
        /// Meter creeping volume.
        /// </summary>
        public uint Volume
        {
            // Four-byte integer at offset 18. Clone can replace it on its own without touching the
            // other fields.
            get { return _volume; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.Volume;
                _volume = value;
            }
        }
        /// <summary>
        /// Meter parameters.
        /// </summary>
        public WaterMeter WaterMeter
        {
            // One byte at offset 22, converted by WaterMeter's own single-byte Encode and Decode.
            get { return _waterMeter; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.WaterMeter;
                _waterMeter = value;
            }
        }
        /// <summary>
        /// System operation mode.
        /// </summary>
        public WorkMode WorkMode {
            // One byte at offset 23, cast straight to and from the enum, so any byte value decodes
            // even where no WorkMode member names it.
            get { return _workMode; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.WorkMode;
                _workMode = value;
            }
        }
        /// <summary>
        /// Mode of transmission of data via the radio channel when the device is in the "The operating mode" status.
        /// </summary>
        public RadioExploitationProfile RadioExploitationProfile
        {
            // Two bytes at offset 24.
            get { return _radioExploitationProfile; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.RadioExploitationProfile;
                _radioExploitationProfile = value;
            }
        }
        /// <summary>
        /// Mode of transmission of data via the radio channel when the device is in the "In the factory" status.
        /// </summary>
        public RadioFactoryProfile RadioFactoryProfile
        {
            // Three bytes at offset 26, ending where RadioFastAccess starts.
            get { return _radioFactoryProfile; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.RadioFactoryProfile;
                _radioFactoryProfile = value;
            }
        }
        /// <summary>
        /// Parameters of quick access to the device via the radio channel.
        /// </summary>
        public RadioFastAccess RadioFastAccess
        {
            // Three bytes at offset 29.
            get { return _radioFastAccess; }
            private set
            {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.RadioFastAccess;
                _radioFastAccess = value;
            }
        }
        /// <summary>
        /// Configuring device control states.
        /// </summary>
        public ControlStateConfiguration ControlStateConfiguration {
            // One byte at offset 32.
            get { return _controlStateConfiguration; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.ControlStateConfiguration;
                _controlStateConfiguration = value;
            }
        }
        /// <summary>
        /// Transmission settings.
        /// </summary>
        public TransmissionSettings TransmissionSettings {
            // Ten bytes at offset 33, ending where Schedule starts at 43.
            get { return _transmissionSettings; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.TransmissionSettings;
                _transmissionSettings = value;
            }
        }
        /// <summary>
        /// Schedule.
        /// </summary>
        public Schedule Schedule {
            // Ten bytes at offset 43.
            get { return _schedule; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.Schedule;
                _schedule = value;
            }
        }
        /// <summary>
        /// List of available parameters for the M-Bus protocol.
        /// </summary>
        public IList<Register> Mbus {
            // Sixteen bytes at offset 53. When unset, each call returns a new empty array. Callers
            // can enumerate it without a null check, but it is fixed-size, so adding to it throws.
            get { return _mbus ?? new Register[0]; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.Mbus;
                // The ReadOnlyCollection constructor rejects null, which is why every caller here
                // checks for null before assigning. Wrapping keeps users of the property from
                // changing the list through it.
                _mbus = new ReadOnlyCollection<Register>(value);
            }
        }
        /// <summary>
        /// List of available parameters for APA protocol.
        /// </summary>
        public IList<Register> Apa {
            // Sixteen bytes at offset 69; same empty-array and read-only handling as Mbus.
            get { return _apa ?? new Register[0]; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.Apa;
                _apa = new ReadOnlyCollection<Register>(value);
            }
        }
        /// <summary>
        /// List of available parameters for APA protocol diagnostic.
        /// </summary>
        public IList<Register> ApaDiagnostic {
            // Sixteen bytes at offset 85; same empty-array and read-only handling as Mbus.
            get { return _apaDiagnostic ?? new Register[0]; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.ApaDiagnostic;
                _apaDiagnostic = new ReadOnlyCollection<Register>(value);
            }
        }
        /// <summary>
        /// Adding events to the APA protocol broadcast channel.
        /// </summary>
        public Events ApaEvents {
            // Three bytes at offset 101, so only the low 24 bits of the Events value are carried
            // to and from the device.
            get { return _apaEvents; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.ApaEvents;
                _apaEvents = value;
            }
        }
        /// <summary>
        /// Identic to M-Bus security key.
        /// </summary>
        public IList<byte> AesKey {
            // Sixteen bytes at offset 104. Returns an empty array when no key was assigned, which
            // Encode copies into its 16-byte buffer.
            get { return _aesKey ?? new byte[0]; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.AesKey;
                // Wrapped read-only like the register lists; the transmission group's null check
                // keeps null away from the wrapper.
                _aesKey = new ReadOnlyCollection<byte>(value);
            }
        }
        /// <summary>
        /// Profile(day).
        /// </summary>
        public ProfileDay ProfileDay {
            // One byte at offset 120.
            get { return _profileDay; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.ProfileDay;
                _profileDay = value;
            }
        }
        /// <summary>
        /// Profile (length).
        /// </summary>
        public ProfileSize ProfileSize {
            // One byte at offset 121.
            get { return _profileSize; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.ProfileSize;
                _profileSize = value;
            }
        }
        /// <summary>
        /// List of events with a hard reset.
        /// </summary>
        public Events EventReset {
            // Three bytes at offset 122, so, as with ApaEvents, only the low 24 bits of the Events
            // value survive encoding.
            get { return _eventReset; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.EventReset;
                _eventReset = value;
            }
        }
        /// <summary>
        /// The threshold value to detect the impact of a strong electromagnetic field.
        /// </summary>
        public byte StrongLightingThreshold {
            // Raw byte at offset 125.
            get { return _strongLightingThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.StrongLightingThreshold;
                _strongLightingThreshold = value;
            }
        }
        /// <summary>
        /// No flow rate threshold (flow freeze).
        /// </summary>
        public NoFlowThreshold NoFlowThreshold {
            // Three bytes at offset 126, one more than the other flow thresholds that follow.
            get { return _noFlowThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.NoFlowThreshold;
                _noFlowThreshold = value;
            }
        }
        /// <summary>
        /// Low flow rate threshold(flow freeze).
        /// </summary>
        public MinFlowThreshold MinFlowThreshold {
            // Two bytes at offset 129.
            get { return _minFlowThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.MinFlowThreshold;
                _minFlowThreshold = value;
            }
        }
        /// <summary>
        /// Threshold value for high flow of water.
        /// </summary>
        public MaxFlowThreshold MaxFlowThreshold {
            // Two bytes at offset 131.
            get { return _maxFlowThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.MaxFlowThreshold;
                _maxFlowThreshold = value;
            }
        }
        /// <summary>
        /// Threshold value for the flow of water in a reverse direction.
        /// </summary>
        public ReverseFlowThreshold ReverseFlowThreshold {
            // Two bytes at offset 133.
            get { return _reverseFlowThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.ReverseFlowThreshold;
                _reverseFlowThreshold = value;
            }
        }
        /// <summary>
        /// Threshold value leak detection.
        /// </summary>
        public WaterLeakageThreshold WaterLeakageThreshold {
            // Two bytes at offset 135.
            get { return _waterLeakageThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.WaterLeakageThreshold;
                _waterLeakageThreshold = value;
            }
        }
        /// <summary>
        /// Low battery voltage threshold.
        /// </summary>
        public LowBatteryVoltageThreshold LowBatteryVoltageThreshold {
            // Two bytes at offset 137.
            get { return _lowBatteryVoltageThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.LowBatteryVoltageThreshold;
                _lowBatteryVoltageThreshold = value;
            }
        }
        /// <summary>
        /// The threshold value is calculated by the formula to determine the impending failure (the end of the battery life).
        /// </summary>
        public ushort WorkingTimeExceedBatteryLifeThreshold {
            // Plain 16-bit integer at offset 139.
            get { return _workingTimeExceedBatteryLifeThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.WorkingTimeExceedBatteryLifeThreshold;
                _workingTimeExceedBatteryLifeThreshold = value;
            }
        }
        /// <summary>
        /// Threshold value of the internal battery power.
        /// </summary>
        public ushort BatteryPowerOverflowThreshold {
            // Plain 16-bit integer at offset 141.
            get { return _batteryPowerOverflowThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.BatteryPowerOverflowThreshold;
                _batteryPowerOverflowThreshold = value;
            }
        }
        /// <summary>
        /// The threshold is exceeded when the read errors memori events.
        /// </summary>
        public byte AccessErrorThreshold {
            // Raw byte at offset 143.
            get { return _accessErrorThreshold; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.AccessErrorThreshold;
                _accessErrorThreshold = value;
            }
        }
        /// <summary>
        /// Parameters the automatic counter reset at the moment of the verification of the water meter is enabled.
        /// </summary>
        public Autoreset Autoreset {
            // Six bytes at offset 144, the widest of the event-group values.
            get { return _autoreset; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.Autoreset;
                _autoreset = value;
            }
        }
        /// <summary>
        /// Legalization date.
        /// </summary>
        public LegalizationDate LegalizationDate {
            // Two bytes at offset 150.
            get { return _legalizationDate; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.LegalizationDate;
                _legalizationDate = value;
            }
        }
        /// <summary>
        /// Time.
        /// </summary>
        public RtcTime Time {
            // Eight bytes at offset 152, the last field: 152 + 8 = 160, the length of the block.
            // Clone can replace it on its own.
            get { return _time; }
            private set {
                ConfigurationDataSelectionSettings |= ConfigurationDataSelectionSettings.Time;
                _time = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="Configuration"/> class.
        /// </summary>
        /// <param name="identificationGroup">Identification group parameters.</param>
        /// <param name="watermeterGroup">Watermeter group parameters.</param>
        /// <param name="transmissionGroup">Transmission group parameters.</param>
        /// <param name="profileGroup">Profile group parameters.</param>
        /// <param name="eventGroup">Event group parameters.</param>
        /// <param name="usedGroup">Used group parameters.</param>
        public Configuration(
            IdentificationGroup identificationGroup = null, 
            WaterMeterGroup watermeterGroup = null, 
            TransmissionGroup transmissionGroup = null,
            ProfileGroup profileGroup = null,
            EventGroup eventGroup = null,
            UsedGroup usedGroup = null)
        {
            // Each Configure method returns at once for a null group and otherwise assigns only
            // the group's non-null members through the setters. The flag set, which starts at
            // zero, therefore ends up naming exactly the fields supplied. The six groups touch
            // disjoint properties, so the call order does not change the result.
            // SettingsNumberType is never set here and keeps its default, which Encode then pairs
            // with any supplied SettingsNumber.
            ConfigureIdentificationGroup(identificationGroup);
            ConfigureWatermeterGroup(watermeterGroup);
            ConfigureTransmissionGroup(transmissionGroup);
            ConfigureProfileGroup(profileGroup);
            ConfigureEventGroup(eventGroup);
            ConfigureUsedGroup(usedGroup);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Decode an encoded data as configuration.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        /// <param name="index">Start index.</param>
        /// <param name="withFlags">Use this parameter to set "data length" value.</param>
        /// <returns>Configuration object.</returns>
        /// <exception cref="ArgumentNullException">encodedData is null.</exception>
        /// <exception cref="ArgumentException">index is invalid.</exception>
        public static Configuration Decode(byte[] encodedData, int index, bool withFlags)
        {
            // Without flags the input is the bare 160-byte block; with flags it is a 5-byte
            // selection header followed by the block, hence 165. For example, index 10 with flags
            // requires encodedData.Length of at least 175.
            var configurationLenght = withFlags ? 165 : 160;
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Checked before any reading, so every fixed offset used by the per-field Decode lies
            // inside the array, up to the Time field ending at byte 159 of the block.
            if (index < 0 || encodedData.Length < index + configurationLenght)
            {
                throw new ArgumentException("index");
            }

            // Starts with no flags set; each setter called during decoding adds its own flag, so
            // the result's flags reflect what was actually read.
            var result = new Configuration();

            if (withFlags)
            {
                // The header's first four bytes give flag bits 0 to 31, and its fifth byte is
                // shifted into bits 32 to 39, giving a selection wider than 32 bits. For example,
                // a fifth byte of 0x01 with four zero bytes selects bit 32 alone.
                var settingsSelectionFlags = (ConfigurationDataSelectionSettings)encodedData.ToUInt32(index, true);
                settingsSelectionFlags = (ConfigurationDataSelectionSettings)((ulong)settingsSelectionFlags | ((ulong)encodedData[index + 4] << 32)) ;

                // Only fields whose bit is set are read and assigned; unflagged fields keep their
                // defaults and their flags stay clear. Positions are still the fixed offsets
                // inside the block after the header, so an unselected field's bytes are present
                // but not read.
                foreach (var selectedSetting in EnumExtensionT<ConfigurationDataSelectionSettings>.GetAvailableValues())
                {
                    // Enum.HasFlag tests whether all bits of selectedSetting are present in the
                    // header value. Any value without a case in the per-field Decode passes
                    // through without effect.
                    if (settingsSelectionFlags.HasFlag(selectedSetting))
                    {
                        // The block always starts five bytes past index, right after the header.
                        Decode(encodedData, index + 5, result, selectedSetting);
                    }
                }
            }
            else
            {
                // Without a header every value the enum helper yields is decoded, so each field
                // with a case in the switch is read and ends up flagged, matching a fully selected
                // configuration.
                foreach (var selectedSetting in EnumExtensionT<ConfigurationDataSelectionSettings>.GetAvailableValues())
                {
                    Decode(encodedData, index, result, selectedSetting);
                }
            }


            return result;
        }
        /// <summary>
        /// Clone configuration.
        /// </summary>
        /// <param name="time">Time.</param>
        /// <param name="volume">Volume.</param>
        /// <param name="measurementDeviceFactoryNumber">Measurement device factory number.</param>
        /// <returns></returns>
        public Configuration Clone(RtcTime time, uint? volume, uint? measurementDeviceFactoryNumber)
        {
            // Passing nulls makes the constructor configure nothing and leaves the flags at zero.
            // The initializer then writes the backing fields directly, bypassing the setters, and
            // finally copies the flag set as a whole, so the clone reports exactly the fields the
            // source had selected. Fields are copied as they stand, so any object a field refers
            // to, such as the read-only register lists, is shared by both configurations, not
            // duplicated.
            var result = new Configuration(null, null, null, null, null)
            {
                _settingsNumber = _settingsNumber,
                SettingsNumberType = SettingsNumberType,
                _measurementDeviceFactoryNumber = _measurementDeviceFactoryNumber,
                _communicationDeviceFactoryNumber = _communicationDeviceFactoryNumber,
                _customerNumber = _customerNumber,
                _customerLocation = _customerLocation,
                _waterMeterModel = _waterMeterModel,
                _volume = _volume,
                _waterMeter = _waterMeter,
                _workMode = _workMode,
                _radioExploitationProfile = _radioExploitationProfile,
                _radioFactoryProfile = _radioFactoryProfile,
                _radioFastAccess = _radioFastAccess,
                _controlStateConfiguration = _controlStateConfiguration,
                _transmissionSettings = _transmissionSettings,
                _schedule = _schedule,
                _mbus = _mbus,
                _apa = _apa,
                _apaDiagnostic = _apaDiagnostic,
                _apaEvents = _apaEvents,
                _aesKey = _aesKey,
                _profileDay = _profileDay,
                _profileSize = _profileSize,
                _eventReset = _eventReset,
                _strongLightingThreshold = _strongLightingThreshold,
                _noFlowThreshold = _noFlowThreshold,
                _minFlowThreshold = _minFlowThreshold,
                _maxFlowThreshold = _maxFlowThreshold,
                _reverseFlowThreshold = _reverseFlowThreshold,
                _waterLeakageThreshold = _waterLeakageThreshold,
                _lowBatteryVoltageThreshold = _lowBatteryVoltageThreshold,
                _workingTimeExceedBatteryLifeThreshold = _workingTimeExceedBatteryLifeThreshold,
                _batteryPowerOverflowThreshold = _batteryPowerOverflowThreshold,
                _accessErrorThreshold = _accessErrorThreshold,
                _autoreset = _autoreset,
                _legalizationDate = _legalizationDate,
                _time = _time,
                ConfigurationDataSelectionSettings = ConfigurationDataSelectionSettings
            };

            // The overrides go through the setters, so supplying a value also raises its flag,
            // even if the source never had that field selected. A null argument leaves the copied
            // value and its flag as they were.
            if (time != null)
            {
                result.Time = time;
            }

            if (volume != null)
            {
                result.Volume = volume.Value;
            }

            if (measurementDeviceFactoryNumber != null)
            {
                result.MeasurementDeviceFactoryNumber = measurementDeviceFactoryNumber.Value;
            }

            return result;
        }
        /// <summary>
        /// Reset settings number.
        /// </summary>
        public void ResetSettingsNumber()
        {
            // Going through the setter marks SettingsNumber as selected. SettingsNumberType is
            // left unchanged, so the next Encode pairs this number with whatever type is already
            // stored.
            SettingsNumber = 0x3FFF;
        }
        /// <summary>
        /// Encode this object.
        /// </summary>
        /// <returns>Encoded data.</returns>
        public byte[] Encode()
        {
            // Builds the packed form: header first, then only the flagged fields, each at its own
            // wire length, with nothing left in place of the fields that are not selected. For
            // example, with only WorkMode and Time flagged the output is 5 + 1 + 8 = 14 bytes.
            var result = new List<byte>();
            
            // Mirrors the header that Decode reads: the low 32 flag bits go through GetBytes with
            // the same true argument that Decode passes to ToUInt32, and bits 32 to 39 go into the
            // fifth byte. Any flag bit above 39 is dropped by the byte cast.
            var buffer = new byte[5];
            ((uint)ConfigurationDataSelectionSettings).GetBytes(true, buffer, 0);
            buffer[4] = (byte) ((long) ConfigurationDataSelectionSettings >> 32);
            result.AddRange(buffer);

            // Fields are appended in the order the enum helper yields them, so a field's position
            // in the output depends on how many selected fields come before it. For example, Time
            // starts right after the header when it is the only selected field.
            foreach (var selectedSetting in EnumExtensionT<ConfigurationDataSelectionSettings>.GetAvailableValues())
            {
                if (ConfigurationDataSelectionSettings.HasFlag(selectedSetting))
                    Encode(selectedSetting, result);
            }


            return result.ToArray();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Reads one field from its fixed offset relative to the start of the block and assigns it
        /// through the property setter, which raises that field's flag. Offsets run from 0 for
        /// SettingsNumber to 152 for Time, which is 8 bytes long, giving the 160-byte block. There
        /// is no default branch, so an unmatched value does nothing.
        /// </summary>
        private static void Decode(byte[] encodedData, int configurationStartIndex, Configuration configuration, ConfigurationDataSelectionSettings selectedSetting)
        {
            switch (selectedSetting)
            {
                case ConfigurationDataSelectionSettings.SettingsNumber:
                {
                    // The SettingsNumber data type decodes both the number and its type from the
                    // first two bytes. The type goes into an auto-property that has no flag of its
                    // own, so it travels only with SettingsNumber.
                    var buffer = AT.Communication.Devices.MiveTro.Data.SettingsNumber.Decode(encodedData, configurationStartIndex);
                    configuration.SettingsNumber = buffer.Value;
                    configuration.SettingsNumberType = buffer.SettingsNumberType;
                    break;
                }
                case ConfigurationDataSelectionSettings.MeasurementDeviceFactoryNumber:
                {
                    // Four BCD bytes hold eight decimal digits; the communication device number
                    // below uses the same form at offset 6.
                    configuration.MeasurementDeviceFactoryNumber = Bcd.ToUInt32(encodedData, configurationStartIndex + 2, 4, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.CommunicationDeviceFactoryNumber:
                {
                    configuration.CommunicationDeviceFactoryNumber = Bcd.ToUInt32(encodedData, configurationStartIndex + 6, 4, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.CustomerNumber:
                {
                    // Unlike the factory numbers, the customer number is a plain binary integer.
                    configuration.CustomerNumber = encodedData.ToUInt32(configurationStartIndex + 10, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.CustomerLocation:
                {
                    // The 16-bit value is reinterpreted as signed before the enum cast, so bytes
                    // giving 0xFFFF become -1. The encoders cast back to ushort, which turns -1
                    // into 0xFFFF again, so the round trip keeps the original bytes.
                    configuration.CustomerLocation = (CustomerLocation)unchecked((short)encodedData.ToUInt16(configurationStartIndex + 14, true));
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterMeterModel:
                {
                    configuration.WaterMeterModel = WaterMeterModel.Decode(encodedData, configurationStartIndex + 16);
                    break;
                }
                case ConfigurationDataSelectionSettings.Volume:
                {
                    configuration.Volume = encodedData.ToUInt32(configurationStartIndex + 18, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterMeter:
                {
                    // Single-byte structures are decoded from the byte value itself, not from the
                    // array and an offset.
                    configuration.WaterMeter = WaterMeter.Decode(encodedData[configurationStartIndex + 22]);
                    break;
                }
                case ConfigurationDataSelectionSettings.WorkMode:
                {
                    // A direct cast, so any byte decodes, including values no WorkMode member
                    // names.
                    configuration.WorkMode = (WorkMode)encodedData[configurationStartIndex + 23];
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioExploitationProfile:
                {
                    configuration.RadioExploitationProfile = RadioExploitationProfile.Decode(encodedData, configurationStartIndex + 24);
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioFactoryProfile:
                {
                    configuration.RadioFactoryProfile = RadioFactoryProfile.Decode(encodedData, configurationStartIndex + 26);
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioFastAccess:
                {
                    configuration.RadioFastAccess = RadioFastAccess.Decode(encodedData, configurationStartIndex + 29);
                    break;
                }
                case ConfigurationDataSelectionSettings.ControlStateConfiguration:
                {
                    configuration.ControlStateConfiguration = ControlStateConfiguration.Decode(encodedData[configurationStartIndex + 32]);
                    break;
                }
                case ConfigurationDataSelectionSettings.TransmissionSettings:
                {
                    configuration.TransmissionSettings = TransmissionSettings.Decode(encodedData, configurationStartIndex + 33);
                    break;
                }
                case ConfigurationDataSelectionSettings.Schedule:
                {
                    configuration.Schedule = Schedule.Decode(encodedData, configurationStartIndex + 43);
                    break;
                }
                case ConfigurationDataSelectionSettings.Mbus:
                {
                    // Each register list takes 16 bytes: offsets 53, 69 and 85 are 16 apart, and
                    // ApaEvents follows at 101.
                    configuration.Mbus = RegisterList.Decode(encodedData, configurationStartIndex + 53);
                    break;
                }
                case ConfigurationDataSelectionSettings.Apa:
                {
                    configuration.Apa = RegisterList.Decode(encodedData, configurationStartIndex + 69);
                    break;
                }
                case ConfigurationDataSelectionSettings.ApaDiagnostic:
                {
                    configuration.ApaDiagnostic = RegisterList.Decode(encodedData, configurationStartIndex + 85);
                    break;
                }
                case ConfigurationDataSelectionSettings.ApaEvents:
                {
                    // Reads three bytes into an int, so only 24 bits of the Events flags exist on
                    // the wire.
                    configuration.ApaEvents = (Events)encodedData.ToInt32(configurationStartIndex + 101, 3, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.AesKey:
                {
                    // Copies out exactly 16 bytes as the key; the setter then wraps them
                    // read-only.
                    configuration.AesKey = encodedData.GetSubArray(configurationStartIndex + 104, 16);
                    break;
                }
                case ConfigurationDataSelectionSettings.ProfileDay:
                {
                    configuration.ProfileDay = ProfileDay.Decode(encodedData[configurationStartIndex + 120]);
                    break;
                }
                case ConfigurationDataSelectionSettings.ProfileSize:
                {
                    configuration.ProfileSize = ProfileSize.Decode(encodedData[configurationStartIndex + 121]);
                    break;
                }
                case ConfigurationDataSelectionSettings.EventReset:
                {
                    // Same three-byte reading as ApaEvents, at offset 122.
                    configuration.EventReset = (Events)encodedData.ToInt32(configurationStartIndex + 122, 3, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.StrongLightingThreshold:
                {
                    // Raw byte; no conversion is needed.
                    configuration.StrongLightingThreshold = encodedData[configurationStartIndex + 125];
                    break;
                }
                case ConfigurationDataSelectionSettings.NoFlowThreshold:
                {
                    configuration.NoFlowThreshold = NoFlowThreshold.Decode(encodedData, configurationStartIndex + 126);
                    break;
                }
                case ConfigurationDataSelectionSettings.MinFlowThreshold:
                {
                    configuration.MinFlowThreshold = MinFlowThreshold.Decode(encodedData, configurationStartIndex + 129);
                    break;
                }
                case ConfigurationDataSelectionSettings.MaxFlowThreshold:
                {
                    configuration.MaxFlowThreshold = MaxFlowThreshold.Decode(encodedData, configurationStartIndex + 131);
                    break;
                }
                case ConfigurationDataSelectionSettings.ReverseFlowThreshold:
                {
                    configuration.ReverseFlowThreshold = ReverseFlowThreshold.Decode(encodedData, configurationStartIndex + 133);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterLeakageThreshold:
                {
                    configuration.WaterLeakageThreshold = WaterLeakageThreshold.Decode(encodedData, configurationStartIndex + 135);
                    break;
                }
                case ConfigurationDataSelectionSettings.LowBatteryVoltageThreshold:
                {
                    configuration.LowBatteryVoltageThreshold = LowBatteryVoltageThreshold.Decode(encodedData, configurationStartIndex + 137);
                    break;
                }
                case ConfigurationDataSelectionSettings.WorkingTimeExceedBatteryLifeThreshold:
                {
                    // Plain 16-bit integers with no structure type, for both battery thresholds.
                    configuration.WorkingTimeExceedBatteryLifeThreshold = encodedData.ToUInt16(configurationStartIndex + 139, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.BatteryPowerOverflowThreshold:
                {
                    configuration.BatteryPowerOverflowThreshold = encodedData.ToUInt16(configurationStartIndex + 141, true);
                    break;
                }
                case ConfigurationDataSelectionSettings.AccessErrorThreshold:
                {
                    configuration.AccessErrorThreshold = encodedData[configurationStartIndex + 143];
                    break;
                }
                case ConfigurationDataSelectionSettings.Autoreset:
                {
                    // Six bytes, from 144 up to LegalizationDate at 150.
                    configuration.Autoreset = Autoreset.Decode(encodedData, configurationStartIndex + 144);
                    break;
                }
                case ConfigurationDataSelectionSettings.LegalizationDate:
                {
                    configuration.LegalizationDate = LegalizationDate.Decode(encodedData, configurationStartIndex + 150);
                    break;
                }
                case ConfigurationDataSelectionSettings.Time:
                {
                    // The last field: 152 + 8 = 160, the block length that the public Decode
                    // checks before reading.
                    configuration.Time = RtcTime.Decode(encodedData, configurationStartIndex + 152);
                    break;
                }
            }
        }
        /// <summary>
        /// Fixed-offset counterpart of the static Decode. It writes each field at the same position
        /// inside a caller-provided array, so the destination needs room for the whole 160-byte
        /// block from configurationStartIndex. Unlike the list-based Encode, it writes no header,
        /// and a field's position does not depend on which other fields are selected.
        /// </summary>
        private void Encode(byte[] destination, int configurationStartIndex, ConfigurationDataSelectionSettings selectedSetting)
        {
            switch (selectedSetting)
            {
                case ConfigurationDataSelectionSettings.SettingsNumber:
                {
                    // Packs the number and its type together again, reversing the decode at offset
                    // 0.
                    var buffer = new SettingsNumber(SettingsNumberType, SettingsNumber);
                    buffer.Encode(destination, configurationStartIndex);
                    break;
                }
                case ConfigurationDataSelectionSettings.MeasurementDeviceFactoryNumber:
                {
                    // Four BCD bytes, matching the Bcd.ToUInt32 call with the same length and flag
                    // in Decode.
                    Bcd.GetBytes(MeasurementDeviceFactoryNumber, true, destination, configurationStartIndex + 2, 4);
                    break;
                }
                case ConfigurationDataSelectionSettings.CommunicationDeviceFactoryNumber:
                {
                    Bcd.GetBytes(CommunicationDeviceFactoryNumber, true, destination, configurationStartIndex + 6, 4);
                    break;
                }
                case ConfigurationDataSelectionSettings.CustomerNumber:
                {
                    CustomerNumber.GetBytes(true, destination, configurationStartIndex + 10);
                    break;
                }
                case ConfigurationDataSelectionSettings.CustomerLocation:
                {
                    ((ushort)CustomerLocation).GetBytes(true, destination, configurationStartIndex + 14);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterMeterModel:
                {
                    WaterMeterModel.Encode(destination, configurationStartIndex + 16);
                    break;
                }
                case ConfigurationDataSelectionSettings.Volume:
                {
                    Volume.GetBytes(true, destination, configurationStartIndex + 18);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterMeter:
                {
                    // Single-byte structures return their byte directly and are stored without an
                    // offset call.
                    destination[configurationStartIndex + 22] = WaterMeter.Encode();
                    break;
                }
                case ConfigurationDataSelectionSettings.WorkMode:
                {
                    // The enum is cast straight back to its byte.
                    destination[configurationStartIndex + 23] = (byte)WorkMode;
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioExploitationProfile:
                {
                    RadioExploitationProfile.Encode(destination, configurationStartIndex + 24);
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioFactoryProfile:
                {
                    RadioFactoryProfile.Encode(destination, configurationStartIndex + 26);
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioFastAccess:
                {
                    RadioFastAccess.Encode(destination, configurationStartIndex + 29);
                    break;
                }
                case ConfigurationDataSelectionSettings.ControlStateConfiguration:
                {
                    destination[configurationStartIndex + 32] = ControlStateConfiguration.Encode();
                    break;
                }
                case ConfigurationDataSelectionSettings.TransmissionSettings:
                {
                    TransmissionSettings.Encode(destination, configurationStartIndex + 33);
                    break;
                }
                case ConfigurationDataSelectionSettings.Schedule:
                {
                    Schedule.Encode(destination, configurationStartIndex + 43);
                    break;
                }
                case ConfigurationDataSelectionSettings.Mbus:
                {
                    // The getter returns an empty array when unset, so RegisterList.Encode always
                    // receives a list.
                    RegisterList.Encode(Mbus, destination, configurationStartIndex + 53);
                    break;
                }
                case ConfigurationDataSelectionSettings.Apa:
                {
                    RegisterList.Encode(Apa, destination, configurationStartIndex + 69);
                    break;
                }
                case ConfigurationDataSelectionSettings.ApaDiagnostic:
                {
                    RegisterList.Encode(ApaDiagnostic, destination, configurationStartIndex + 85);
                    break;
                }
                case ConfigurationDataSelectionSettings.ApaEvents:
                {
                    ((int)ApaEvents).GetBytes(3, true, destination, configurationStartIndex + 101);
                    break;
                }
                case ConfigurationDataSelectionSettings.AesKey:
                {
                    // Copies the whole key; a 16-byte key fills offsets 104 through 119.
                    AesKey.CopyTo(destination, configurationStartIndex + 104);
                    break;
                }
                case ConfigurationDataSelectionSettings.ProfileDay:
                {
                    destination[configurationStartIndex + 120] = ProfileDay.Encode();
                    break;
                }
                case ConfigurationDataSelectionSettings.ProfileSize:
                {
                    destination[configurationStartIndex + 121] = ProfileSize.Encode();
                    break;
                }
                case ConfigurationDataSelectionSettings.EventReset:
                {
                    ((int)EventReset).GetBytes(3, true, destination, configurationStartIndex + 122);
                    break;
                }
                case ConfigurationDataSelectionSettings.StrongLightingThreshold:
                {
                    destination[configurationStartIndex + 125] = StrongLightingThreshold;
                    break;
                }
                case ConfigurationDataSelectionSettings.NoFlowThreshold:
                {
                    NoFlowThreshold.Encode(destination, configurationStartIndex + 126);
                    break;
                }
                case ConfigurationDataSelectionSettings.MinFlowThreshold:
                {
                    MinFlowThreshold.Encode(destination, configurationStartIndex + 129);
                    break;
                }
                case ConfigurationDataSelectionSettings.MaxFlowThreshold:
                {
                    MaxFlowThreshold.Encode(destination, configurationStartIndex + 131);
                    break;
                }
                case ConfigurationDataSelectionSettings.ReverseFlowThreshold:
                {
                    ReverseFlowThreshold.Encode(destination, configurationStartIndex + 133);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterLeakageThreshold:
                {
                    WaterLeakageThreshold.Encode(destination, configurationStartIndex + 135);
                    break;
                }
                case ConfigurationDataSelectionSettings.LowBatteryVoltageThreshold:
                {
                    LowBatteryVoltageThreshold.Encode(destination, configurationStartIndex + 137);
                    break;
                }
                case ConfigurationDataSelectionSettings.WorkingTimeExceedBatteryLifeThreshold:
                {
                    WorkingTimeExceedBatteryLifeThreshold.GetBytes(true, destination, configurationStartIndex + 139);
                    break;
                }
                case ConfigurationDataSelectionSettings.BatteryPowerOverflowThreshold:
                {
                    BatteryPowerOverflowThreshold.GetBytes(true, destination, configurationStartIndex + 141);
                    break;
                }
                case ConfigurationDataSelectionSettings.AccessErrorThreshold:
                {
                    destination[configurationStartIndex + 143] = AccessErrorThreshold;
                    break;
                }
                case ConfigurationDataSelectionSettings.Autoreset:
                {
                    Autoreset.Encode(destination, configurationStartIndex + 144);
                    break;
                }
                case ConfigurationDataSelectionSettings.LegalizationDate:
                {
                    LegalizationDate.Encode(destination, configurationStartIndex + 150);
                    break;
                }
                case ConfigurationDataSelectionSettings.Time:
                {
                    // Eight bytes, ending at the block's 160th byte.
                    Time.Encode(destination, configurationStartIndex + 152);
                    break;
                }
            }
        }
        /// <summary>
        /// Appends one field to the growing list at its wire length. The scratch buffers are sized
        /// to the gap between a field's offset and the next one in the fixed layout, so when every
        /// field is selected the sizes add up to the 160-byte block.
        /// </summary>
        private void Encode(ConfigurationDataSelectionSettings selectedSetting, List<byte> dynamicData)
        {
            // Replaced in each multi-byte case. Single-byte fields are added to the list directly
            // and never use it.
            var buffer = new byte[0];

            switch (selectedSetting)
            {
                case ConfigurationDataSelectionSettings.SettingsNumber:
                {
                    // Two bytes, the same span SettingsNumber takes at offset 0 in the fixed
                    // layout.
                    buffer = new byte[2];
                    var settingsNumberBuffer = new SettingsNumber(SettingsNumberType, SettingsNumber);
                    settingsNumberBuffer.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.MeasurementDeviceFactoryNumber:
                {
                    buffer = new byte[4];
                    // Four bytes for eight BCD digits, as Decode expects.
                    Bcd.GetBytes(MeasurementDeviceFactoryNumber, true, buffer, 0, 4);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.CommunicationDeviceFactoryNumber:
                {
                    buffer = new byte[4];
                    Bcd.GetBytes(CommunicationDeviceFactoryNumber, true, buffer, 0, 4);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.CustomerNumber:
                {
                    buffer = new byte[4];
                    // Binary, not BCD, unlike the two factory numbers above.
                    CustomerNumber.GetBytes(true, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.CustomerLocation:
                {
                    buffer = new byte[2];
                    ((ushort)CustomerLocation).GetBytes(true, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterMeterModel:
                {
                    buffer = new byte[2];
                    WaterMeterModel.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.Volume:
                {
                    buffer = new byte[4];
                    Volume.GetBytes(true, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterMeter:
                {
                    // Single byte, offset 22 in the fixed layout.
                    dynamicData.Add(WaterMeter.Encode());
                    break;
                }
                case ConfigurationDataSelectionSettings.WorkMode:
                {
                    dynamicData.Add((byte)WorkMode);
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioExploitationProfile:
                {
                    buffer = new byte[2];
                    RadioExploitationProfile.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioFactoryProfile:
                {
                    // Three bytes, the gap from offset 26 to 29.
                    buffer = new byte[3];
                    RadioFactoryProfile.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.RadioFastAccess:
                {
                    // Three bytes, the gap from offset 29 to 32.
                    buffer = new byte[3];
                    RadioFastAccess.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.ControlStateConfiguration:
                {
                    dynamicData.Add(ControlStateConfiguration.Encode());
                    break;
                }
                case ConfigurationDataSelectionSettings.TransmissionSettings:
                {
                    // Ten bytes, the gap from offset 33 to 43.
                    buffer = new byte[10];
                    TransmissionSettings.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.Schedule:
                {
                    // Ten bytes, the gap from offset 43 to 53.
                    buffer = new byte[10];
                    Schedule.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.Mbus:
                {
                    // Each register list is encoded into a new 16-byte buffer. Bytes that
                    // RegisterList.Encode does not write keep the buffer's initial value, so the
                    // field always takes 16 bytes.
                    buffer = new byte[16];
                    RegisterList.Encode(Mbus, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.Apa:
                {
                    buffer = new byte[16];
                    RegisterList.Encode(Apa, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.ApaDiagnostic:
                {
                    buffer = new byte[16];
                    RegisterList.Encode(ApaDiagnostic, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.ApaEvents:
                {
                    // Only the low 24 bits of the int are written, matching the three-byte read in
                    // Decode.
                    buffer = new byte[3];
                    ((int)ApaEvents).GetBytes(3, true, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.AesKey:
                {
                    // A key shorter than 16 bytes fills only the start of the buffer. A longer one
                    // does not fit, and the CopyTo call throws.
                    buffer = new byte[16];
                    AesKey.CopyTo(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.ProfileDay:
                {
                    dynamicData.Add(ProfileDay.Encode());
                    break;
                }
                case ConfigurationDataSelectionSettings.ProfileSize:
                {
                    dynamicData.Add(ProfileSize.Encode());
                    break;
                }
                case ConfigurationDataSelectionSettings.EventReset:
                {
                    buffer = new byte[3];
                    ((int)EventReset).GetBytes(3, true, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.StrongLightingThreshold:
                {
                    dynamicData.Add(StrongLightingThreshold);
                    break;
                }
                case ConfigurationDataSelectionSettings.NoFlowThreshold:
                {
                    // Three bytes, one more than the other flow thresholds (offsets 126 to 129).
                    buffer = new byte[3];
                    NoFlowThreshold.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.MinFlowThreshold:
                {
                    buffer = new byte[2];
                    MinFlowThreshold.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.MaxFlowThreshold:
                {
                    buffer = new byte[2];
                    MaxFlowThreshold.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.ReverseFlowThreshold:
                {
                    buffer = new byte[2];
                    ReverseFlowThreshold.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.WaterLeakageThreshold:
                {
                    buffer = new byte[2];
                    WaterLeakageThreshold.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.LowBatteryVoltageThreshold:
                {
                    buffer = new byte[2];
                    LowBatteryVoltageThreshold.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.WorkingTimeExceedBatteryLifeThreshold:
                {
                    buffer = new byte[2];
                    WorkingTimeExceedBatteryLifeThreshold.GetBytes(true, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.BatteryPowerOverflowThreshold:
                {
                    buffer = new byte[2];
                    BatteryPowerOverflowThreshold.GetBytes(true, buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.AccessErrorThreshold:
                {
                    dynamicData.Add(AccessErrorThreshold);
                    break;
                }
                case ConfigurationDataSelectionSettings.Autoreset:
                {
                    // Six bytes, offsets 144 to 150.
                    buffer = new byte[6];
                    Autoreset.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.LegalizationDate:
                {
                    buffer = new byte[2];
                    LegalizationDate.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
                case ConfigurationDataSelectionSettings.Time:
                {
                    // Eight bytes, the last field of the layout.
                    buffer = new byte[8];
                    Time.Encode(buffer, 0);
                    dynamicData.AddRange(buffer);
                    break;
                }
            }
        }
        /// <summary>
        /// Copies each non-null identification value through its setter; a null group or null
        /// member leaves that field and its flag untouched. Nullable value members are unwrapped
        /// with Value, while WaterMeterModel is assigned as the object itself.
        /// </summary>
        private void ConfigureIdentificationGroup(IdentificationGroup identificationGroup)
        {
            if (identificationGroup == null)
                return;

            if (identificationGroup.SettingsNumber != null)
            {
                SettingsNumber = identificationGroup.SettingsNumber.Value;
            }

            if (identificationGroup.MeasurementDeviceFactoryNumber != null)
            {
                MeasurementDeviceFactoryNumber = identificationGroup.MeasurementDeviceFactoryNumber.Value;
            }

            if (identificationGroup.CommunicationDeviceFactoryNumber != null)
            {
                CommunicationDeviceFactoryNumber = identificationGroup.CommunicationDeviceFactoryNumber.Value;
            }

            if (identificationGroup.CustomerNumber != null)
            {
                CustomerNumber = identificationGroup.CustomerNumber.Value;
            }

            if (identificationGroup.CustomerLocation != null)
            {
                CustomerLocation = identificationGroup.CustomerLocation.Value;
            }

            if (identificationGroup.WaterMeterModel != null)
            {
                WaterMeterModel = identificationGroup.WaterMeterModel;
            }
        }
        /// <summary>
        /// Same pattern for the volume and meter parameters: each is assigned, and its flag raised,
        /// only when present.
        /// </summary>
        private void ConfigureWatermeterGroup(WaterMeterGroup watermeterGroup)
        {
            if (watermeterGroup == null)
                return;

            if (watermeterGroup.Volume != null)
            {
                Volume = watermeterGroup.Volume.Value;
            }

            if (watermeterGroup.Watermeter != null)
            {
                WaterMeter = watermeterGroup.Watermeter;
            }
        }
        /// <summary>
        /// Register lists and the key pass through setters that wrap them read-only. The null
        /// checks keep a null list away from the ReadOnlyCollection constructor, which would reject
        /// it.
        /// </summary>
        private void ConfigureTransmissionGroup(TransmissionGroup transmissionGroup)
        {
            if (transmissionGroup == null)
                return;

            if (transmissionGroup.TransmissionSettings != null)
            {
                TransmissionSettings = transmissionGroup.TransmissionSettings;
            }

            if (transmissionGroup.Schedule != null)
            {
                Schedule = transmissionGroup.Schedule;
            }

            if (transmissionGroup.Mbus != null)
            {
                Mbus = transmissionGroup.Mbus;
            }

            if (transmissionGroup.Apa != null)
            {
                Apa = transmissionGroup.Apa;
            }

            if (transmissionGroup.ApaDiagnostic != null)
            {
                ApaDiagnostic = transmissionGroup.ApaDiagnostic;
            }

            if (transmissionGroup.ApaEvents != null)
            {
                ApaEvents = transmissionGroup.ApaEvents.Value;
            }

            if (transmissionGroup.AesKey != null)
            {
                AesKey = transmissionGroup.AesKey;
            }
        }
        /// <summary>
        /// Both profile values are structures assigned as given, each only when present.
        /// </summary>
        private void ConfigureProfileGroup(ProfileGroup profileGroup)
        {
            if (profileGroup == null)
                return;

            if (profileGroup.ProfileDay != null)
            {
                ProfileDay = profileGroup.ProfileDay;
            }

            if (profileGroup.ProfileSize != null)
            {
                ProfileSize = profileGroup.ProfileSize;
            }
        }
        /// <summary>
        /// Threshold structures are assigned as given, while the byte and ushort thresholds are
        /// unwrapped from their nullable form. Each assignment raises its own flag.
        /// </summary>
        private void ConfigureEventGroup(EventGroup eventGroup)
        {
            if (eventGroup == null)
                return;

            if (eventGroup.StrongLightingThreshold != null)
            {
                StrongLightingThreshold = eventGroup.StrongLightingThreshold.Value;
            }

            if (eventGroup.NoFlowThreshold != null)
            {
                NoFlowThreshold = eventGroup.NoFlowThreshold;
            }

            if (eventGroup.MinFlowThreshold != null)
            {
                MinFlowThreshold = eventGroup.MinFlowThreshold;
            }

            if (eventGroup.MaxFlowThreshold != null)
            {
                MaxFlowThreshold = eventGroup.MaxFlowThreshold;
            }

            if (eventGroup.ReverseFlowThreshold != null)
            {
                ReverseFlowThreshold = eventGroup.ReverseFlowThreshold;
            }

            if (eventGroup.WaterLeakageThreshold != null)
            {
                WaterLeakageThreshold = eventGroup.WaterLeakageThreshold;
            }

            if (eventGroup.LowBatteryVoltageThreshold != null)
            {
                LowBatteryVoltageThreshold = eventGroup.LowBatteryVoltageThreshold;
            }

            if (eventGroup.WorkingTimeExceedBatteryLifeThreshold != null)
            {
                WorkingTimeExceedBatteryLifeThreshold = eventGroup.WorkingTimeExceedBatteryLifeThreshold.Value;
            }

            if (eventGroup.BatteryPowerOverflowThreshold != null)
            {
                BatteryPowerOverflowThreshold = eventGroup.BatteryPowerOverflowThreshold.Value;
            }

            if (eventGroup.AccessErrorThreshold != null)
            {
                AccessErrorThreshold = eventGroup.AccessErrorThreshold.Value;
            }

            if (eventGroup.Autoreset != null)
            {
                Autoreset = eventGroup.Autoreset;
            }
        }
        /// <summary>
        /// Supplies the operating mode, radio profiles, control states, reset events, legalization
        /// date and time, each only when present. Clone can later replace Time alone.
        /// </summary>
        private void ConfigureUsedGroup(UsedGroup usedGroup)
        {
            if (usedGroup == null)
                return;

            if (usedGroup.WorkMode != null)
            {
                WorkMode = usedGroup.WorkMode.Value;
            }

            if (usedGroup.RadioExploitationProfile != null)
            {
                RadioExploitationProfile = usedGroup.RadioExploitationProfile;
            }

            if (usedGroup.RadioFactoryProfile != null)
            {
                RadioFactoryProfile = usedGroup.RadioFactoryProfile;
            }

            if (usedGroup.RadioFastAccess != null)
            {
                RadioFastAccess = usedGroup.RadioFastAccess;
            }

            if (usedGroup.ControlStateConfiguration != null)
            {
                ControlStateConfiguration = usedGroup.ControlStateConfiguration;
            }

            if (usedGroup.EventReset != null)
            {
                EventReset = usedGroup.EventReset.Value;
            }

            if (usedGroup.LegalizationDate != null)
            {
                LegalizationDate = usedGroup.LegalizationDate;
            }

            if (usedGroup.Time != null)
            {
                Time = usedGroup.Time;
            }
        }
        #endregion
    }
}
