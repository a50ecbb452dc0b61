/*
 * Models a wireless M-Bus gas meter that sends no encryption and reports a fixed manufacturer code
 * and a single supported software version. Outgoing commands (clear errors, set clock, switch
 * valve) are each built as one parameter wrapped in a long-header SND-UD frame by
 * CreateSndUdFrame. Incoming parameters are turned into model parameters by GetReadParameter, and
 * the fabrication number is found by GetParameterMeterFabricalNumber. A status bitmask in
 * _deviceStatus is written by GetReadParameter and OnDecode and read later by OnGetEventsDetails,
 * so decoding must happen before event details are gathered for the status to show up as alarms.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Uniflo_GxE
{
    using AT.Communication.Devices.Wmbus.Terminals.GasMeters;
    using AT.Communication.Protocols.Wmbus;
    using AT.Communication.Protocols.Wmbus.ApplicationData;
    using AT.Communication.Protocols.Wmbus.Data;
    using AT.Communication.Protocols.Wmbus.Oms;
    using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
    using AT.Communication.Protocols.Wmbus.Oms.TransportLayers;
    using AT.Communication.Protocols.Wmbus.Parameters;
    using AT.Communication.Registers;
    using Apt.Utils.Conversion;
    using AT.Events;
    using AT.Models.Devices;
    using AT.Models.Devices.Models;
    using AT.Models.Events;
    using AT.Models.Parameters;
    using Apt.Utils;
    using Apt.Utils.Conversion;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DateTime = System.DateTime;
    
    public class Device : GasMeterDevice<EmptyRegistersCollection>
    {
        /// <summary>
        /// Created on first read of SupportedSw and then shared by every instance; it holds the one
        /// version byte 0x18.
        /// </summary>
        private static HashSet<Byte> _supportedSw;
        /// <summary>
        /// Status bits from the last decode, read as EventCodes flags; null means no status or
        /// alarm code has been seen, and then OnGetEventsDetails adds no alarms of its own.
        /// </summary>
        private EventCodes? _deviceStatus;

        public new UnifloGxE Model
        {
            get { return (UnifloGxE)base.Model; }
            set { base.Model = value; }
        }

        /// <summary>
        /// Maps each status flag to the event type it raises and its device path; only HighFlow
        /// carries the path "1". OnGetAvailableEvents publishes the event types of this table.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration = new EventsTypesCollection<EventCodes>()
        {
            {EventCodes.SystemPowerPulseError, new EventTypeDevicePathPair(global::AT.Models.Events.Types.DeviceError, null)},
            {EventCodes.BatteryLow, new EventTypeDevicePathPair(global::AT.Models.Events.Types.LowBatteryLevel, null)},
            {EventCodes.FlowMaxConsumption, new EventTypeDevicePathPair(global::AT.Models.Events.Types.HighFlow, "1")},
            {EventCodes.MotorAdChargeError, new EventTypeDevicePathPair(global::AT.Models.Events.Types.ManipulationDevice, null)},
        };
        
        /// <summary>
        /// Model starts as Uniflo_e and can be changed through the Model setter.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold)
            : base (timeSynchronizationThreshold)
        {
            Model = UnifloGxE.Uniflo_e;
        }
        
        /// <summary>
        /// Same as the other constructor but gives the base a null time synchronization threshold.
        /// </summary>
        public Device()
            : base (null)
        {
            Model = UnifloGxE.Uniflo_e;
        }
        
        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.None; }
        }
        
        public override IEnumerable<Byte> SupportedSw
        {
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> {0x18}); }
        }
        
        public override String ManufacturerCode
        {
            get { return "FLO"; }
        }
        
        public override EncryptionModes EncryptionMode
        {
            get
            {
                return EncryptionModes.NoEncryption;
            }
        }
        
        public override global::AT.Models.Devices.Types Type
        {
            get { return global::AT.Models.Devices.Types.UnifloGxE; }
        }
        
        public override bool IsRotaryRegister
        {
            get { return false; }
        }

        /// <summary>
        /// Wraps the single parameter in a collection and marks the meter as bidirectional with no
        /// access window, with status 0. The sw argument goes into the application header while the
        /// outer frame takes the Sw property; every caller here passes this.Sw, so both carry the
        /// same value.
        /// </summary>
        private Frame CreateSndUdFrame(byte acc, Parameter parameter, byte sw)
        {
            ParametersCollection parametersToSend = new ParametersCollection();
            parametersToSend.Parameters.Add(parameter);
            ConfigurationField configurationField = new ConfigurationField()
            {
                AccesibilityOfMeter = AccesibilityOfMeter.BidirectionalMeterNoAccessWindow
            };

            LongHeaderApplicationData applicationData = new LongHeaderApplicationData(CiFieldTypes.MbusApplicationLayerWithLongHeader , AField, Hw, sw, this.ManufacturerCode, acc, status: 0, configurationField: configurationField, appData: parametersToSend, encryptionEngine: CryptoEngine, encryptionKey: this.AesKey);
            return new FrameSndUd1(AField, Hw, Sw, this.ManufacturerCode, applicationData, true);
        }

        /// <summary>
        /// Lists every value of the UnifloGxE enum, so any value added to it appears here with no
        /// further change.
        /// </summary>
        public UnifloGxE[] GetAvailableModels()
        {
            return EnumExtension.GetValues<UnifloGxE>().ToArray();
        }

        public Frame GetFrameAlarmRequest(byte acc)
        {
            return WmbusFrameHelper.CreateFrameReqUd1AlarmRequest(this, acc, CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Takes the access number from GetAcc instead of from the caller.
        /// </summary>
        public Frame GetFrameAlarmRequest()
        {
            return GetFrameAlarmRequest(GetAcc());
        }
        
        public override Frame GetFrameToResetErrors(byte acc)
        {
            // Clears the error flags: the VIF selects the device-specific binary error flags, the
            // ClearErrors action makes it a command, and 0 is encoded as the value.
            Parameter p = new Parameter(new Dib(0x01, ArrayExtension.Empty), new Vib(VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC, null, null, VifeAction.ClearErrors));
            p.Encode(0);
            return CreateSndUdFrame(acc, p, this.Sw);
        }

        public override Frame GetFrameToSetDate(byte acc, DateTime dateTime)
        {
            // Encodes the given time as a 48-bit integer under the type F/J/I time-and-date VIF
            // with the SetValue action.
            Dib dib = new Dib(DataFieldTypes.DIF_48_BIT_INTEGER, FunctionFields.InstantaneousValue, 0, 0, 0);
            Vib vib = new Vib(VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I , null, null, VifeAction.SetValue);
            Parameter p = new Parameter(dib, vib);
            p.Encode(dateTime);
            return CreateSndUdFrame(acc, p, this.Sw);
        }
        
        public override Frame GetFrameToSetValve(byte acc, bool openValve)
        {
            // The valve state is sent as a one-byte BCD value: true becomes 1 (open) and false
            // becomes 0.
            Dib dib = new Dib(DataFieldTypes.DIF_2_DIGIT_BCD, FunctionFields.InstantaneousValue, 0, 0, 1);
            Vib vib = new Vib(VIF_CODES.VIF_FD_DIGITAL_OUTPUT_BINARY, null, null, VifeAction.SetValue);
            Parameter p = new Parameter(dib, vib);
            p.Encode(Convert.ToByte(openValve));
            return CreateSndUdFrame(acc, p, this.Sw);
        }
        
        /// <summary>
        /// Searches only the parameter set stored under key 0 and takes the first parameter that
        /// has a VIB with the fabrication number value type. Returns null when key 0 is missing,
        /// when no such parameter exists or when its value is empty.
        /// </summary>
        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            HashSet<Parameter> parameters;

            if (WmbusParameters.TryGetValue(0, out parameters))
            {
                Parameter p = parameters.FirstOrDefault(parameter => !parameter.DIB.NoVib && parameter.VIB.ValueType == ValueTypes.FabricationNo);
                
                if (p != null && p.DataValue != null && p.DataValue.HasValue)
                {
                    String fabricalNumber = p.DataValue.ToString();
                    return new Alphanumeric(global::AT.Models.Parameters.Types.FabricalNumber, fabricalNumber, null);
                }
            }
            
            return null;
        }
        
        protected override ParameterBase GetReadParameter(Parameter parameter)
        {
            // A parameter without a VIB has no value type to switch on, so it yields no model
            // parameter.
            if (parameter.DIB.NoVib)
            {
                return null;
            }
            
            switch (parameter.VIB.ValueType)
            {
                case ValueTypes.FabricationNo:
                    {
                        String fabricalNumber = parameter.DataValue.ToString();
                        return new Alphanumeric(global::AT.Models.Parameters.Types.FabricalNumber, fabricalNumber, null);
                    }
                // Energy is scaled by the VIB multiplier and tagged with the prefix and unit of
                // the raw unit: GJ gives Giga joule, kJ gives Kilo joule and Wh gives watt hours
                // with no prefix. For example, raw 1234 with multiplier 0.01 becomes 12.34. Any
                // other energy unit falls through to null.
                case ValueTypes.Energy:
                    switch (parameter.VIB.Unit)
                    {
                        case AT.Communication.Protocols.Wmbus.Data.Units.EnergyGj:
                            return
                                new Numeric(
                                    global::AT.Models.Parameters.Types.TotalHeatEnergyInGj,
                                    (Decimal) parameter.DataValue*parameter.VIB.Multiplier,
                                    SiPrefixes.Giga,
                                    global::AT.Models.Parameters.Units.Joule,
                                    "1");
                        case AT.Communication.Protocols.Wmbus.Data.Units.EnergyKj:
                            return
                                new Numeric(
                                    global::AT.Models.Parameters.Types.TotalHeatEnergyInGj,
                                    (Decimal) parameter.DataValue * parameter.VIB.Multiplier,
                                    SiPrefixes.Kilo,
                                    global::AT.Models.Parameters.Units.Joule,
                                    "1");
                        case AT.Communication.Protocols.Wmbus.Data.Units.EnergyWh:
                            return
                                new Numeric(
                                    global::AT.Models.Parameters.Types.TotalHeatEnergyInGj,
                                    (Decimal) parameter.DataValue * parameter.VIB.Multiplier,
                                    null,
                                    global::AT.Models.Parameters.Units.WattHour,
                                    "1");
                        }

                    break;
                    
                case ValueTypes.Volume:
                    // Uncorrected volume becomes ActualVolume, the pulse weight times the raw
                    // count; with weight 0.01 and 500 counts that is 5 m³. Tariff 0 is passed on
                    // as null so only real tariffs are kept.
                    if (parameter.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_UNCORECTED_UNIT_OR_VALUE)
                    {
                        Byte? tariff = (parameter.DIB.Tariff == 0) ? null : (Byte?) parameter.DIB.Tariff;
                        Decimal pulseWeght = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                        return new Numeric(global::AT.Models.Parameters.Types.ActualVolume, pulseWeght * (Decimal) parameter.DataValue,
                            null, global::AT.Models.Parameters.Units.CubicMeter, "1", tariff);
                    }

                    // Without a tariff only the instantaneous value is read, as TotalVolume;
                    // maximum values and other function fields give null.
                    if (parameter.DIB.Tariff == 0)
                    {
                        switch (parameter.DIB.FunctionField)
                        {
                            case FunctionFields.InstantaneousValue:
                                Decimal pulseWeght = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                                return new Numeric(global::AT.Models.Parameters.Types.TotalVolume, pulseWeght * (Decimal) parameter.DataValue,
                                    null, global::AT.Models.Parameters.Units.CubicMeter, "1");
                            case FunctionFields.MaximumValue:
                                break;
                        }
                    }
                    else
                    {
                        // A volume record in tariff 3 at storage 0 is read as a count of days for
                        // the listening window, so 7 becomes a seven-day period; other tariffs
                        // give null.
                        if (parameter.DIB.Tariff == 3 && parameter.DIB.Storage == 0)
                        {
                            decimal days = (Decimal) parameter.DataValue;
                            return new AT.Models.Parameters.Period(AT.Models.Parameters.Types.ListeningWindow, TimeSpan.FromDays((Double) days), null);
                        }
                        
                    }
                    break;
                    
                case ValueTypes.Datetime:
                    // Only storage 0, the meter's current clock, is used; dates from other storage
                    // numbers are dropped.
                    if (parameter.DIB.Storage == 0)
                    {
                        DateTime dateTime = (DateTime) parameter.DataValue;
                        return new AT.Models.Parameters.DateTime(global::AT.Models.Parameters.Types.MeterRightAwayClockTime, dateTime,
                            null);
                    }
                    break;
                
                case ValueTypes.ErrorFlagsBinary:
                    // The status byte is both returned as DeviceStatus and kept as flags for
                    // OnGetEventsDetails, replacing any earlier status.
                    byte deviceStatus = (Byte) parameter.DataValue;
                    _deviceStatus = (EventCodes)deviceStatus;
                    return new Numeric(global::AT.Models.Parameters.Types.DeviceStatus, deviceStatus);
                
                // Digital output and supplier information are recognized but give no model
                // parameter.
                case ValueTypes.DigitalOutput:
                    break;
                
                case ValueTypes.SpecialSuplierInformation:
                    break;
            }
            
            return null;
        }
        
        /// <summary>
        /// The meter has no registers, so a new empty collection is returned.
        /// </summary>
        protected override EmptyRegistersCollection GetRegisters()
        {
            return new EmptyRegistersCollection();
        }
        
        protected override void OnDecode(AT.Communication.Protocols.Wmbus.Frame frame)
        {
            // Frames whose application data carries an alarm code set _deviceStatus from that code
            // before base decoding runs; a null alarm code clears the status.
            if (frame != null && frame.ApplicationData is IApplicationAlarmCodeData)
            {
                byte? alarmCode = ((IApplicationAlarmCodeData)frame.ApplicationData).AlarmCode;
                _deviceStatus = (EventCodes?)alarmCode;
            }

            base.OnDecode(frame);
        }

        private EventTypeDevicePathPair EventConfiguration(AT.Models.Events.Types key)
        {
            return PrivateEventsConfiguration[key];
        }
        
        /// <summary>
        /// The base events are added first, then each flag set in _deviceStatus raises its own
        /// alarm, marked as occurred and stored. The four checks are independent, so a status with
        /// BatteryLow and FlowMaxConsumption set gives two alarms. Flags that are clear leave any
        /// existing alarm untouched.
        /// </summary>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            base.OnGetEventsDetails(readDate, collection);
            if (_deviceStatus != null)
            {
                if ((_deviceStatus & EventCodes.SystemPowerPulseError) != EventCodes.None)
                {
                    Event e = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.DeviceError));
                    e.Occurred = true;
                    e.IsStored = true;
                }
                
                if ((_deviceStatus & EventCodes.BatteryLow) != EventCodes.None)
                {
                    Event e = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.LowBatteryLevel));
                    e.Occurred = true;
                    e.IsStored = true;
                }
                
                if ((_deviceStatus & EventCodes.FlowMaxConsumption) != EventCodes.None)
                {
                    Event e = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.HighFlow));
                    e.Occurred = true;
                    e.IsStored = true;
                }
                
                if ((_deviceStatus & EventCodes.MotorAdChargeError) != EventCodes.None)
                {
                    Event e = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.ManipulationDevice));
                    e.Occurred = true;
                    e.IsStored = true;
                }
            }
        }
        
        /// <summary>
        /// Adding a flag to the configuration table publishes its event type here, but
        /// OnGetEventsDetails still needs a matching check to raise it.
        /// </summary>
        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            return PrivateEventsConfiguration.EventsTypes;
        }
    }
}
