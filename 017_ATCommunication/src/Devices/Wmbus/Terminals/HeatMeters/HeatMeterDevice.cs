using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.GasMeters;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Reads;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using DateTime = System.DateTime;
using DateTimeParameter = AT.Models.Parameters.DateTime;
using EventTypes = AT.Models.Events.Types;
using ParameterTypes = AT.Models.Parameters.Types;
using ParameterUnits = AT.Models.Parameters.Units;
using Types = AT.Models.Devices.Types;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;
using Frame = AT.Communication.Protocols.Wmbus.Frame;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters {
    public class HeatMeterDevice : Device<EmptyRegistersCollection> {
        /// <summary>
        /// Decodes heat meter frames into reads grouped by storage number. The group under key 0
        /// becomes the instant read. Every other key with a timestamp becomes a stored (logged)
        /// read. Error codes found while decoding are turned into alarms.
        /// </summary>
        private ParametersCollectionDictionary _parameters;
        /// <summary>
        /// Holds one HeatMeterRead per storage number, keyed by the StorageNumber each read
        /// reports. Key 0 holds the current values plus the serial number that OnDecode adds. Every
        /// non-zero key is treated as a logged read by AreLoggedReadsReceived and OnGetLoggedReads.
        /// </summary>
        private readonly Dictionary<ulong, HeatMeterRead> _meterReadToStorageNumberMap; 
        /// <summary>
        /// Set by GetReadParameter when a record carries the record-error VIFE, and mapped to
        /// alarms by OnGetEventsDetails. Decode does not reset it, so it keeps the last code seen
        /// until another error record overwrites it.
        /// </summary>
        private HeatMeterReadErrors? _heatMeterReadErrors;
        /// <summary>
        /// Set by GetReadParameter from the low 16 bits of an ErrorFlagsBinary record.
        /// </summary>
        private HeatMeterErrors? _heatMeterErrors;

        private readonly Types _type;
        private readonly string _manufacturerCode;
        private readonly byte _hw;
        private readonly HashSet<byte> _supportedSw;

        /// <summary>
        /// Created on first access. Decode replaces it on each call, so after a decode it holds
        /// only the current frame's records.
        /// </summary>
        public ParametersCollectionDictionary WmbusParameters {
            get { return _parameters ?? (_parameters = new ParametersCollectionDictionary()); }
        }

        /// <summary>
        /// Returns a live view of the dictionary's values, so it reflects whatever the latest
        /// Decode or OnDecode left in the map.
        /// </summary>
        public ICollection<HeatMeterRead> MeterReads
        {
            get { return _meterReadToStorageNumberMap.Values; }
        }

        /// <summary>
        /// Takes the date from the storage-number-0 group only, and returns null when that group is
        /// absent. Records stored under other numbers never set the device clock.
        /// </summary>
        protected override DeviceDateAndTime GetDeviceDateTime() {
            var dateTimeParameters = WmbusParameters.GetParameters(0);
            if (dateTimeParameters == null) {
                return null;
            }

            var dateTimeParameter = GetDateTimeParameter(dateTimeParameters);
            return GetDateTime(dateTimeParameter);
        }

        /// <summary>
        /// Returns null unless the record holds a date/time value. Date and time of day are
        /// reported separately, so a date-only record gives a null TimeOfDay.
        /// </summary>
        protected DeviceDateAndTime GetDateTime(Parameter parameter) {
            if (parameter == null || parameter.DataValue == null || !parameter.DataValue.HasValue || !(parameter.DataValue is DateAndTimeTypeBase)) {
                return null;
            }
            var dt = (DateAndTimeTypeBase) parameter.DataValue;
            var date = !dt.HasDate ? (DateTime?) null : dt.Value.Value;
            var timeOfDay = !dt.HasTimeOfDay ? (TimeSpan?) null : dt.Value.Value.TimeOfDay;
            return new DeviceDateAndTime(date, timeOfDay);
        }

        /// <summary>
        /// Picks the first record that has a VIB and a Datetime value type. This record becomes the
        /// group's timestamp and is not emitted as a parameter. Derived devices can override the
        /// choice.
        /// </summary>
        protected virtual Parameter GetDateTimeParameter(IEnumerable<Parameter> parameters) {
            return parameters.FirstOrDefault(p => !p.DIB.NoVib && p.VIB.ValueType == ValueTypes.Datetime);
        }

        public void Decode(ParametersCollection parameters) {
            // Reads from an earlier frame are dropped first, so each frame's reads replace the
            // previous set. Parameters from an earlier frame are dropped as well, so only the
            // current frame's records are grouped.
            _meterReadToStorageNumberMap.Clear();
            _parameters = new ParametersCollectionDictionary();
            // Records whose DIF equals 47 are left out before the records are grouped under the
            // keys that the loop below treats as storage numbers.
            WmbusParameters.AddRange(parameters.Parameters, p => p.DIB.Dif != 47);
            foreach (var keyValue in WmbusParameters) {
                var storageNumber = keyValue.Key;
                var readParameters = keyValue.Value;
                // An empty group produces no read, so every HeatMeterRead built here has at least
                // one source record.
                if (readParameters == null || readParameters.Count == 0) {
                    continue;
                }

                // The group's timestamp record is found first, so the loop can exclude that exact
                // instance from the parameter list.
                var dateTimeParameter = GetDateTimeParameter(readParameters);
                var parameterBases = new List<ParameterBase>();
                foreach (var parameter in readParameters) {
                    // The check is by reference, so a second Datetime record in the same group,
                    // even one with an equal value, still goes through GetReadParameter and
                    // becomes a ParameterChangeDate. Records without a VIB are skipped.
                    if (!ReferenceEquals(parameter, dateTimeParameter) && !parameter.DIB.NoVib) {
                        var readParameter = GetReadParameter(parameter);
                        if (readParameter != null) {
                            parameterBases.Add(readParameter);
                        }                        
                    }
                }
                // A date plus a time of day is combined into one timestamp. A date alone gives
                // midnight of that date. A time alone, or no date record, leaves the timestamp
                // null, and OnGetLoggedReads later skips such a stored read.
                var deviceDateAndTime = GetDateTime(dateTimeParameter);
                DateTime? dateTime = null;
                if (deviceDateAndTime != null && deviceDateAndTime.Date.HasValue && deviceDateAndTime.TimeOfDay.HasValue) {
                    dateTime = DeviceDateAndTime.Combine(deviceDateAndTime.Date.Value, deviceDateAndTime.TimeOfDay.Value);
                }
                else if (deviceDateAndTime != null && deviceDateAndTime.Date.HasValue) {
                    dateTime = deviceDateAndTime.Date.Value;
                }
                var meterRead = new HeatMeterRead(storageNumber, dateTime, parameterBases);
                // Dictionary.Add throws ArgumentException if two groups yield the same
                // StorageNumber. The Clear at the top of Decode rules out clashes with an earlier
                // frame.
                _meterReadToStorageNumberMap.Add(meterRead.StorageNumber, meterRead);
            }
        }

        /// <summary>
        /// A frame that is null, flagged with an error, or without parameters returns before
        /// Decode. The reads and parameters from the previous frame are then left untouched.
        /// </summary>
        protected override void OnDecode(Frame frame) {
            if (frame == null || frame.ApplicationData == null || frame.ApplicationData.HasError || frame.ApplicationData.Parameters == null) {
                return;
            }
            // Decode runs first because it clears the map. Adding the serial number afterwards
            // keeps it from being wiped.
            Decode(frame.ApplicationData.Parameters);
            var thisDeviceParameter = frame.ApplicationData == null ? null : frame.ApplicationData.Header as LongHeader;
            if (thisDeviceParameter != null) { //otherwise it's wrong read
                // The identification number is read from BCD digits into an int, which becomes a
                // SerialNumber parameter.
                var identyficationNumber = Bcd.ToInt32(thisDeviceParameter.IdentyficationNumber, true);
                var identyficationNumberParameter = new Numeric(ParameterTypes.SerialNumber, identyficationNumber, "1");
                HeatMeterRead thisDeviceMeterRead;
                // If the frame had no storage-0 records, an undated read is created under key 0.
                // The serial number still reaches OnGetInstantRead this way, even when the frame
                // carried only stored values.
                if(!_meterReadToStorageNumberMap.TryGetValue(0, out thisDeviceMeterRead)) {
                    thisDeviceMeterRead = new HeatMeterRead(0, null, new List<ParameterBase>());
                    _meterReadToStorageNumberMap.Add(0, thisDeviceMeterRead);
                }
                thisDeviceMeterRead.Parameters.Add(identyficationNumberParameter);
            }
        }

        /// <summary>
        /// Maps an energy unit to Wh plus a prefix: GJ gives Wh with Giga, kJ gives Wh with Kilo,
        /// and Wh gives no prefix. Any other unit throws ArgumentOutOfRangeException, which
        /// propagates out of GetReadParameter and Decode, since neither catches it.
        /// </summary>
        private KeyValuePair<ParameterUnits, SiPrefixes?> GetEnergyUnitAndPrefix(Units unit) {
            switch (unit) {
                case Units.EnergyGj:
                    return new KeyValuePair<ParameterUnits, SiPrefixes?>(ParameterUnits.Wh, SiPrefixes.Giga);
                case Units.EnergyKj:
                    return new KeyValuePair<ParameterUnits, SiPrefixes?>(ParameterUnits.Wh, SiPrefixes.Kilo);
                case Units.EnergyWh:
                    return new KeyValuePair<ParameterUnits, SiPrefixes?>(ParameterUnits.Wh, null);
                default:
                    throw  new ArgumentOutOfRangeException("unit");
            }
        }

        /// <summary>
        /// Converts one record into a model parameter, or returns null, which Decode drops. Numeric
        /// values are the raw value times the VIB multiplier, e.g. raw 1234 with multiplier 0.01
        /// gives 12.34. The value type picks the parameter kind, and the unit, subunit and function
        /// field narrow it further.
        /// </summary>
        public virtual ParameterBase GetReadParameter(Parameter p) {
            if (p.DataValue == null || !p.DataValue.HasValue) {
                return null;
            }

            // Records with VIF 127 are dropped without decoding.
            if (p.VIB.Vif == 127) {
                return null;
            }
            // functionField holds the DIB subunit. Only the Volume case uses it, to choose the
            // item number.
            var functionField = p.DIB.Subunit;
            // Tariff 0 becomes null, so records without a tariff carry no tariff on the resulting
            // parameter.
            var tariff = p.DIB.Tariff == 0 ? (byte?) null : (byte?) p.DIB.Tariff;
            switch (p.VIB.ValueType) {
                case ValueTypes.Unknown:
                    if (p.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_RECORD_ERROR_NO_DATA_AVAILABLE_UNDEFINED_VALUE) {
                        // The scaled value is converted to sbyte. An explicit decimal-to-sbyte
                        // conversion throws OverflowException outside -128..127. The same code is
                        // kept for OnGetEventsDetails and also emitted as an ErrorFlags parameter.
                        var error = (sbyte)((decimal)p.DataValue * p.VIB.Multiplier);
                        _heatMeterReadErrors = (HeatMeterReadErrors)error;
                        return new Numeric(ParameterTypes.ErrorFlags, error, "1", tariff);
                    }
                    // An Unknown value type without the record-error VIFE falls through and
                    // returns null.
                    break;
                case ValueTypes.ParameterSetIdentification:
                    var parameterValue = (decimal)p.DataValue * p.VIB.Multiplier;
                    // The scaled value is stored as an invariant-culture string, so 2.5 is always
                    // written as "2.5" whatever the thread culture.
                    return new Numeric(ParameterTypes.Tariff, parameterValue.ToString(CultureInfo.InvariantCulture), "1");
                case ValueTypes.FabricationNo:
                    var fabricationNo = (decimal)p.DataValue * p.VIB.Multiplier;
                    return new Numeric(ParameterTypes.SoftwareRadioSerialNumber, fabricationNo, null, tariff);
                case ValueTypes.ModelVersion:
                    var software = (decimal)p.DataValue * p.VIB.Multiplier;
                    return new Numeric(ParameterTypes.SoftwareVersion, software, "1", tariff);
                case ValueTypes.ErrorFlagsBinary:
                    var errors = (decimal)p.DataValue * p.VIB.Multiplier;
                    // The explicit decimal-to-ushort conversion throws OverflowException for
                    // negative values or values above 65535. Such a record aborts decoding before
                    // the uint parameter is built.
                    _heatMeterErrors = (HeatMeterErrors)(ushort)errors;
                    return new Numeric(ParameterTypes.ErrorFlags, (uint)errors, "1", tariff);
                case ValueTypes.Datetime:
                    // Only Datetime records other than the group's timestamp record reach this
                    // case, because Decode filters that record out.
                    var dateTime = (DateTime?) p.DataValue;
                    if (dateTime.HasValue) {
                        return new DateTimeParameter(ParameterTypes.ParameterChangeDate, dateTime.Value, "1", tariff);
                    }
                    break;
                case ValueTypes.Energy:
                    var energyUnitAndPrefix = GetEnergyUnitAndPrefix(p.VIB.Unit);
                    // Subunit 0 at tariff 0 gives HeatEnergy1, and subunit 1 at tariff 0 gives
                    // HeatEnergy2. Any non-zero tariff, or a subunit of 2 or more, gives
                    // EnergyHeat, e.g. tariff 1 with subunit 0 yields EnergyHeat with tariff 1.
                    if (p.DIB.Tariff == 0 && p.DIB.Subunit == 0) {
                        return new Numeric(ParameterTypes.HeatEnergy1, (decimal)p.DataValue * p.VIB.Multiplier, energyUnitAndPrefix.Value, energyUnitAndPrefix.Key, "1.1", tariff);
                    }
                    if (p.DIB.Tariff == 0 && p.DIB.Subunit == 1)
                    {
                        return new Numeric(ParameterTypes.HeatEnergy2, (decimal)p.DataValue * p.VIB.Multiplier, energyUnitAndPrefix.Value, energyUnitAndPrefix.Key, "1.1", tariff);
                    }
                    return new Numeric(ParameterTypes.EnergyHeat, (decimal)p.DataValue * p.VIB.Multiplier, energyUnitAndPrefix.Value, energyUnitAndPrefix.Key, "1.1", tariff);
                case ValueTypes.Volume:
                    string itemNumber = null;
                    // Subunits 0, 1 and 2 get item numbers "1.1", "1.2.1" and "1.3.1". Any other
                    // subunit leaves the item number null, but the volume is still emitted.
                    switch (functionField) {
                        case 0:
                            itemNumber = "1.1";
                            break;
                        case 1:
                            itemNumber = "1.2.1";
                            break;
                        case 2:
                            itemNumber = "1.3.1";
                            break;
                    }
                    // Only litre and cubic-metre volumes are mapped. Any other volume unit returns
                    // null.
                    switch (p.VIB.Unit) {
                        case Units.VolumeL:
                            return new Numeric(ParameterTypes.Volume, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.Volume, itemNumber, tariff);
                        case Units.VolumeM3:
                            return new Numeric(ParameterTypes.Volume, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.M3, itemNumber, tariff);
                    }
                    break;
                case ValueTypes.VolumeFlow:
                    // In each flow unit, function field 0 maps to ValueOfLastMonthVolumeFlow and
                    // MaximumValue maps to AllTimeMaxVolumeFlow. Any other function field, or an
                    // unlisted unit, returns null.
                    switch (p.VIB.Unit) {
                        case Units.VolumeFlowLh:
                            if (p.DIB.FunctionField == 0) {
                                return new Numeric(ParameterTypes.ValueOfLastMonthVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.QuantityFlowRate, "1.1", tariff);
                            }
                            if (p.DIB.FunctionField == FunctionFields.MaximumValue) {
                                return new Numeric(ParameterTypes.AllTimeMaxVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.QuantityFlowRate, "1.1", tariff);
                            }
                            break;
                        case Units.VolumeFlowLMin:
                            if (p.DIB.FunctionField == 0) {
                                return new Numeric(ParameterTypes.ValueOfLastMonthVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.MinutesVolume, "1.1", tariff);
                            }
                            if (p.DIB.FunctionField == FunctionFields.MaximumValue) {
                                return new Numeric(ParameterTypes.AllTimeMaxVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.MinutesVolume, "1.1", tariff);
                            }
                            break;
                        case Units.VolumeFlowM3H:
                            if (p.DIB.FunctionField == 0) {
                                return new Numeric(ParameterTypes.ValueOfLastMonthVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.HourVolume, "1.1", tariff);
                            }
                            if (p.DIB.FunctionField == FunctionFields.MaximumValue) {
                                return new Numeric(ParameterTypes.AllTimeMaxVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.HourVolume, "1.1", tariff);
                            }
                            break;
                        case Units.VolumeFlowMls:
                            if (p.DIB.FunctionField == 0) {
                                return new Numeric(ParameterTypes.ValueOfLastMonthVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, SiPrefixes.Mili, ParameterUnits.MillilitreVolume, "1.1", tariff);
                            }
                            if (p.DIB.FunctionField == FunctionFields.MaximumValue) {
                                return new Numeric(ParameterTypes.AllTimeMaxVolumeFlow, p.VIB.Multiplier * (decimal)p.DataValue, SiPrefixes.Mili, ParameterUnits.MillilitreVolume, "1.1", tariff);
                            }
                            break;
                    }
                    break;
                case ValueTypes.Mass:
                    // Only kilogram mass is mapped. It is stored with a Kilo prefix on MassWeight.
                    if (p.VIB.Unit == Units.MassKg) {
                        return new Numeric(ParameterTypes.Mass, p.VIB.Multiplier * (decimal)p.DataValue, SiPrefixes.Kilo, ParameterUnits.MassWeight, "1.1", tariff);
                    }
                    break;
                case ValueTypes.MassFlow:
                    // Only kg/h mass flow is mapped, to ValueOfLastMonthMassFlow, regardless of
                    // the function field.
                    if (p.VIB.Unit == Units.MassFlowKgh) {
                        return new Numeric(ParameterTypes.ValueOfLastMonthMassFlow, p.VIB.Multiplier * (decimal)p.DataValue, SiPrefixes.Kilo, ParameterUnits.MassWeight, "1.1", tariff);
                    }
                    break;
                case ValueTypes.FlowTemp:
                    // Temperatures are mapped only in °C. Flow and return temperatures carry item
                    // number "1.1", while ExternalTemp below carries none.
                    if (p.VIB.Unit == Units.TempC) {
                        return new Numeric(ParameterTypes.FlowTemperature, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.TempC, "1.1", tariff);
                    }
                    break;
                case ValueTypes.ExternalTemp:
                    if (p.VIB.Unit == Units.TempC) {
                        return new Numeric(ParameterTypes.ExternalTemperature, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.TempC, null, tariff);
                    }
                    break;
                case ValueTypes.ReturnTemp:
                    if (p.VIB.Unit == Units.TempC) {
                        return new Numeric(ParameterTypes.ReturnTemperature, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.TempC, "1.1", tariff);
                    }
                    break;
                case ValueTypes.Power:
                    // Function field 0 and MaximumValue split power into last-month and
                    // all-time-maximum parameters, as for volume flow. Units other than W and kJ/h
                    // return null.
                    switch (p.VIB.Unit) {
                        case Units.PowerW:
                            if (p.DIB.FunctionField == 0) {
                                return new Numeric(ParameterTypes.ValueOfLastMonthPowerFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.W, "1.1", tariff);
                            }
                            if (p.DIB.FunctionField == FunctionFields.MaximumValue) {
                                return new Numeric(ParameterTypes.AllTimeMaxPowerFlow, p.VIB.Multiplier * (decimal)p.DataValue, null, ParameterUnits.W, "1.1", tariff);
                            }
                            break;
                        case Units.PowerKjH:
                            if (p.DIB.FunctionField == 0) {
                                return new Numeric(ParameterTypes.ValueOfLastMonthPowerFlow, p.VIB.Multiplier * (decimal)p.DataValue, SiPrefixes.Kilo, ParameterUnits.KilogramPower, "1.1", tariff);
                            }
                            if (p.DIB.FunctionField == FunctionFields.MaximumValue) {
                                return new Numeric(ParameterTypes.AllTimeMaxPowerFlow, p.VIB.Multiplier * (decimal)p.DataValue, SiPrefixes.Kilo, ParameterUnits.KilogramPower, "1.1", tariff);
                            }
                            break;
                    }
                    break;
                case ValueTypes.Voltage:
                    if (p.VIB.Unit == Units.VoltageV) {
                        return new Numeric(ParameterTypes.V, (decimal)p.DataValue * p.VIB.Multiplier, null, ParameterUnits.V, null, tariff);
                    }
                    break;
                case ValueTypes.OnTime:
                    // OnTime is taken only when the function field is 0. The scaled value is
                    // converted to double and turned into a TimeSpan in hours, minutes or days,
                    // e.g. 36 hours gives 1.12:00:00.
                    if (p.DIB.FunctionField == 0) {
                        switch (p.VIB.Unit) {
                            case Units.TimeHours:
                                return new Period(ParameterTypes.ActiveWorkTime, TimeSpan.FromHours((double)((decimal)p.DataValue * p.VIB.Multiplier)), "1.1", tariff);
                            case Units.TimeMinutes:
                                return new Period(ParameterTypes.ActiveWorkTime, TimeSpan.FromMinutes((double)((decimal)p.DataValue * p.VIB.Multiplier)), "1.1", tariff);
                            case Units.TimeDays:
                                return new Period(ParameterTypes.ActiveWorkTime, TimeSpan.FromDays((double)((decimal)p.DataValue * p.VIB.Multiplier)), "1.1", tariff);
                        }
                    }
                    break;
                case ValueTypes.OperatingTime:
                    // OperatingTime is taken for any function field. Seconds, hours and minutes
                    // become SoftwareTime periods with no item number.
                    switch (p.VIB.Unit) {
                        case Units.TimeSeconds:
                            return new Period(ParameterTypes.SoftwareTime, TimeSpan.FromSeconds((double)((decimal)p.DataValue * p.VIB.Multiplier)), null, tariff);
                        case Units.TimeHours:
                            return new Period(ParameterTypes.SoftwareTime, TimeSpan.FromHours((double)((decimal)p.DataValue * p.VIB.Multiplier)), null, tariff);
                        case Units.TimeMinutes:
                            return new Period(ParameterTypes.SoftwareTime, TimeSpan.FromMinutes((double)((decimal)p.DataValue * p.VIB.Multiplier)), null, tariff);
                    }
                    break;
            }
            // Reached by every value type and unit combination not mapped above. Decode drops the
            // record.
            return null;
        }

        public override uint MinRadioNumber {
            get { return 0; }
        }

        public override uint MaxRadioNumber {
            // Accepted radio numbers span eight decimal digits, from 0 to 99999999.
            get { return 99999999; }
        }

        public override EncryptionModes EncryptionMode {
            get { return EncryptionModes.NoEncryption; }
        }

        /// <summary>
        /// This device exposes no register collection and no list of available events.
        /// </summary>
        protected override RegistersCollection GetRegistersBaseCollection() {
            return null;
        }

        protected override IEnumerable<EventTypes> OnGetAvailableEvents() {
            return null;
        }

        /// <summary>
        /// Maps the last stored read error code to one alarm. NoDataReceivedError raises
        /// NetworkConnectionFault. The four frame-structure errors raise TelegramFormatError. The
        /// remaining listed codes raise UnknownError. A code not listed, or no error at all, adds
        /// nothing beyond what the base class adds. GetOrCreateAlarm keeps a repeated call from
        /// duplicating the alarm.
        /// </summary>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection) {
            base.OnGetEventsDetails(readDate, collection);
            if (_heatMeterReadErrors != null) {
                switch (_heatMeterReadErrors.Value) {
                    case HeatMeterReadErrors.NoDataReceivedError:
                        var networkConnectionFault = collection.GetOrCreateAlarm(EventTypes.NetworkConnectionFault, "1");
                        networkConnectionFault.Occurred = true;
                        networkConnectionFault.IsStored = true;
                        break;
                    case HeatMeterReadErrors.MissedStopFieldError:
                    case HeatMeterReadErrors.AmountOfDataNotMatchLengthFieldError:
                    case HeatMeterReadErrors.InconsistentStartOrLengthFieldError:
                    case HeatMeterReadErrors.InconsistentDataLengthError:
                        var telegramFormatError = collection.GetOrCreateAlarm(EventTypes.TelegramFormatError, null);
                        telegramFormatError.Occurred = true;
                        telegramFormatError.IsStored = true;
                        break;
                    case HeatMeterReadErrors.OccursParityError:
                    case HeatMeterReadErrors.OccursFramingError:
                    case HeatMeterReadErrors.CounterOfInput4Error:
                    case HeatMeterReadErrors.CounterOfInput3Error:
                    case HeatMeterReadErrors.CounterOfInput2Error:
                    case HeatMeterReadErrors.CounterOfInput1Error:
                    case HeatMeterReadErrors.NumberOfInput4Error:
                    case HeatMeterReadErrors.NumberOfInput3Error:
                    case HeatMeterReadErrors.NumberOfInput2Error:
                    case HeatMeterReadErrors.NumberOfInput1Error:
                    case HeatMeterReadErrors.MaxMonthlyPowerError:
                    case HeatMeterReadErrors.MaxMonthlyPowerDateError:
                    case HeatMeterReadErrors.MaxMonthlyFlowError:
                    case HeatMeterReadErrors.MaxMonthlyFlowDateError:
                    case HeatMeterReadErrors.CustomerNumberError:
                    case HeatMeterReadErrors.CccCodeError:
                    case HeatMeterReadErrors.InfoCodeError:
                    case HeatMeterReadErrors.WorkTimeError:
                    case HeatMeterReadErrors.TimeError:
                    case HeatMeterReadErrors.ProgVersionError:
                    case HeatMeterReadErrors.SerialNumberError:
                    case HeatMeterReadErrors.GeneralDifOrVifError:
                    case HeatMeterReadErrors.VolumeReg4Error:
                    case HeatMeterReadErrors.VolumeReg3Error:
                    case HeatMeterReadErrors.VolumeReg2Error:
                    case HeatMeterReadErrors.VolumeReg1Error:
                    case HeatMeterReadErrors.PowerError:
                    case HeatMeterReadErrors.FlowError:
                    case HeatMeterReadErrors.CiFieldError:
                    case HeatMeterReadErrors.ReturnTempError:
                    case HeatMeterReadErrors.FlowTempError:
                    case HeatMeterReadErrors.VolumeError:
                    case HeatMeterReadErrors.EnergyError:
                    case HeatMeterReadErrors.DateError:
                    case HeatMeterReadErrors.InvalidResponseCodeError:
                    case HeatMeterReadErrors.ChecksumError:
                        var unknownError = collection.GetOrCreateAlarm(EventTypes.UnknownError, null);
                        unknownError.Occurred = true;
                        unknownError.IsStored = true;
                        break;
                }
            }
        }

        /// <summary>
        /// The instant read comes only from storage number 0, and only when that read has
        /// parameters. The parameters are copied with ToList, so a later Decode does not change the
        /// returned list.
        /// </summary>
        protected override ReadData OnGetInstantRead(DateTime readDate) {
            HeatMeterRead meterRead;
            if (_meterReadToStorageNumberMap.TryGetValue(0, out meterRead) && meterRead.Parameters != null && meterRead.Parameters.Count > 0) {
                return new ReadData(readDate, ReadTypes.Instant, meterRead.Parameters.ToList(), true);
            }
            return null;
        }

        protected override bool AreLoggedReadsReceived() {
            // Logged reads count as received as soon as any storage number other than 0 is
            // present, even if that read later gets skipped for lacking a timestamp.
            return _meterReadToStorageNumberMap.Keys.Any(storageNumber => storageNumber != 0);
        }

        /// <summary>
        /// Builds one StoredData read per non-zero storage number that has a timestamp and at least
        /// one parameter. The output order follows the dictionary's enumeration order. An empty
        /// array is returned when nothing qualifies.
        /// </summary>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading) {
            if (MeterReads == null) {
                return null;
            }
            var list = new List<ReadData>();
            foreach (var storageNumber in _meterReadToStorageNumberMap.Keys)  {
                if (storageNumber == 0) {
                    continue;
                }
                var read = _meterReadToStorageNumberMap[storageNumber];
                if (read.DateAndTime == null || read.Parameters == null || read.Parameters.Count <= 0) {
                    continue;
                }
                var meterRead = new ReadData(read.DateAndTime.Value, ReadTypes.StoredData, read.Parameters.ToList(), isSureReading);
                list.Add(meterRead);
            }
            foreach (var meterRead in list) {
                meterRead.SureReading = isSureReading;
            }
            return list.ToArray();
        }

        /// <summary>
        /// A header matches only when the hardware byte, the manufacturer field and the radio
        /// number decoded from the A-field all equal this device's values. A null header throws
        /// rather than returning false.
        /// </summary>
        public override bool IsMatched(Header header) {
            if (header == null) {
                throw new ArgumentNullException("header");
            }
            if (Hw != header.Hw) {
                return false;
            }
            if (ManufacturerCode != header.MField) {
                return false;
            }
            var radioNumber = DecodeAField(header.AField);
            if (RadioNumber != radioNumber) {
                return false;
            }
            return true;
        }

        public override bool IsRotaryRegister {
            get { return false; }
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity {
            get { return TypeOfConfigurationSecurity.None; }
        }

        public override string ManufacturerCode {
            get { return _manufacturerCode; }
        }

        public override MeterTypes MeterType {
            get { return MeterTypes.Heat; }
        }

        protected override Alphanumeric GetParameterMeterFabricalNumber() {
            return null;
        }

        public override Types Type {
            get { return _type; }
        }

        public override byte Hw {
            get { return _hw; }
        }

        public override IEnumerable<byte> SupportedSw {
            get { return _supportedSw; }
        }

        /// <summary>
        /// Both constructors reject a null manufacturer code or software set, and keep the given
        /// set by reference, so later changes by the caller show through SupportedSw. This one
        /// passes the time synchronisation threshold to the base class. The other constructor
        /// passes null.
        /// </summary>
        public HeatMeterDevice(Types type, string manufacturerCode, byte hw, HashSet<byte> supportedSw, TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold, null, null) {
            if (manufacturerCode == null) {
                throw new ArgumentNullException("manufacturerCode");
            }
            if (supportedSw == null) {
                throw new ArgumentNullException("supportedSw");
            }
            _type = type;
            _manufacturerCode = manufacturerCode;
            _hw = hw;
            _supportedSw = supportedSw;
            _meterReadToStorageNumberMap = new Dictionary<ulong, HeatMeterRead>();
        }

        public HeatMeterDevice(Types type, string manufacturerCode, byte hw, HashSet<byte> supportedSw)
            : base(null, null, null) {
            if (manufacturerCode == null) {
                throw new ArgumentNullException("manufacturerCode");
            }
            if (supportedSw == null) {
                throw new ArgumentNullException("supportedSw");
            }
            _type = type;
            _manufacturerCode = manufacturerCode;
            _hw = hw;
            _supportedSw = supportedSw;
            _meterReadToStorageNumberMap = new Dictionary<ulong, HeatMeterRead>();
        }

        /// <summary>
        /// No registers are available for reading or for alarms, matching the empty register
        /// collection returned by GetRegisters.
        /// </summary>
        public override ICollection<byte> AvailablesRegisters {
            get { return ArrayExtension.Empty; }
        }

        public override ICollection<byte> AvailableRegistersToAlarms {
            get { return ArrayExtension.Empty; }
        }

        protected override EmptyRegistersCollection GetRegisters() {
            return new EmptyRegistersCollection();
        }
    }
}
