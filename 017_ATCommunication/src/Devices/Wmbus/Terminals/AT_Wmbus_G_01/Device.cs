/*
 * Builds outgoing wireless M-Bus frames for one gas meter type and turns its decoded replies into
 * model parameters, events and register values. Register reads, erases and writes each wrap a
 * single parameter in long-header application data with CI type 0x5B, encrypted through
 * CryptoEngine and AesKey. Reads and erases are sent as REQ-UD2 and writes as SND-UD. Clock
 * setting uses its own clock-sync application data instead. On the way in, OnDecode saves any
 * alarm code, lets the base class decode and then has Registers decode the same frame.
 * OnGetEventsDetails turns the saved status bits into alarms, and OnGetInstantRead adds working
 * hours taken from the registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers;
using AT.Communication.Devices.Wmbus.Terminals.GasMeters;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;
using ParameterBase = AT.Models.Parameters.ParameterBase;
using Frame = AT.Communication.Protocols.Wmbus.Frame;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;
using LongHeaderApplicationData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationData;
using FrameSndUd1 = AT.Communication.Protocols.Wmbus.Oms.FrameSndUd1;
using FrameReqUd2 = AT.Communication.Protocols.Wmbus.Oms.FrameReqUd2;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01
{
    public class Device : GasMeterDevice<RegistersCollection>
    {
        /// <summary>
        /// Static, so every instance shares it; it is created on the first read of SupportedSw and
        /// holds the single software version 0x01.
        /// </summary>
        static HashSet<byte> _supportedSw;

        /// <summary>
        /// Hides the base Model with a typed view: the getter casts base.Model to AtWmbusG01, and
        /// the setter writes straight into base.Model.
        /// </summary>
        public new AtWmbusG01 Model
        {
            get { return (AtWmbusG01) base.Model; }
            set { base.Model = value; }
        }
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // Starts with the default (zero) value of AtWmbusG01 until a caller assigns the real
            // model.
            Model = default(AtWmbusG01);
        }

        /// <summary>
        /// Passes null as the time synchronization threshold to the base class.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            Model = default(AtWmbusG01);
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get
            {
                return TypeOfConfigurationSecurity.Application;
            }
        }

        public override IEnumerable<byte> SupportedSw
        {
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> {0x01}); }
        }

        public override string ManufacturerCode
        {
            get { return "AMX"; }
        }

        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.AesCbcVZmienny; }
        }

        public override Types Type
        {
            get { return Types.AtWmbusG01; }
        }

        public override bool IsRotaryRegister
        {
            get { return false; }
        }

        /// <summary>
        /// Builds a read-type request: one parameter, status 0 and an empty configuration field in
        /// the application data. The sw argument goes into the application data, while the frame
        /// header always uses the Sw property. Every caller in this class passes 0 for sw.
        /// </summary>
        private Frame CreateReqUd2Frame(byte acc, Parameter parameter, byte sw)
        {
            ParametersCollection parametersCollection = new ParametersCollection();
            parametersCollection.Parameters.Add(parameter);
            
            LongHeaderApplicationData applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B, 
                                                                                          AField, Hw, sw, ManufacturerCode,
                                                                                          acc, 0 /*Status*/, new ConfigurationField(),
                                                                                          parametersCollection, CryptoEngine, AesKey);

            return new FrameReqUd2(AField, Hw, Sw, ManufacturerCode, applicationData, false);
        }



        /// <summary>
        /// Same as CreateReqUd2Frame, but the caller supplies the configuration field and the
        /// result is a SND-UD frame. GetFrameToSetValve passes Sw here, while the other callers
        /// pass 0.
        /// </summary>
        private Frame CreateSndUdFrame(byte acc, Parameter parameter, byte sw, ConfigurationField confWord)
        {
            ParametersCollection parametersCollection = new ParametersCollection();
            parametersCollection.Parameters.Add(parameter);

            LongHeaderApplicationData applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B,
                                                                                          AField, Hw, sw, ManufacturerCode, acc,
                                                                                          0 /*Status*/, confWord, parametersCollection, CryptoEngine, AesKey);

            return new FrameSndUd1(AField, Hw, Sw, ManufacturerCode, applicationData, false);
        }
        

        public AtWmbusG01[] GetAvailableModels()
        {
            // Lists every value of the AtWmbusG01 enumeration, including the default one set by
            // the constructors.
            return EnumExtension.GetValues<AtWmbusG01>().ToArray();
        }

        public Frame GetErraseFrame(byte acc, ICollection<byte> registersNumbers)
        {
            // An erase goes out as the same REQ-UD2 manufacturer-specific frame as a read; only
            // the instruction type differs.
            return GetManufacturerSpecificFrame(acc, AT_Wmbus_G_01.WmbusParameters.InstructionTypeI.Errase, registersNumbers);
        }

        public Frame GetErraseFrame(ICollection<byte> registersNumbers)
        {
            // Takes the access number from GetAcc() instead of from the caller.
            return GetErraseFrame(GetAcc(), registersNumbers);
        }

        public Frame GetFrameAlarmRequest(byte acc, byte[] aesKey)
        {
            // Builds the alarm request with this device's CryptoEngine and AesKey property.
            return WmbusFrameHelper.CreateFrameReqUd1AlarmRequest(this, acc, CryptoEngine, AesKey);
        }

        public override Frame GetFrameToResetErrors(byte acc)
        {
            // 8-bit instantaneous value with the error-flags VIF and the AddToReadoutList action,
            // encoded as 0. It is sent as SND-UD with a default configuration field and sw 0.
            Parameter parameter = new Parameter(new Dib(DataFieldTypes.DIF_8_BIT_INTEGER, FunctionFields.InstantaneousValue, 0, 0, 0), new Vib(VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC, null, null, VifeAction.AddToReadoutList));
            parameter.Encode(0);

            return CreateSndUdFrame(acc, parameter, 0, default(ConfigurationField));
        }

        public override Frame GetFrameToSetDate(byte acc, DateTime dateTime)
        {
            var confWord = new ConfigurationField
            {
                AccesibilityOfMeter = AccesibilityOfMeter.BidirectionalMeterNoAccessWindow
            };

            // Clock sync uses software version 0, status 0 and the SetTime TC field. Unlike the
            // other frames here, it passes true as the last FrameSndUd1 argument.
            var ada = new LongHeaderClockSyncApplicationData(AField, Hw, 0, ManufacturerCode, acc, 0x0, confWord, TcFields.SetTime, dateTime, CryptoEngine, AesKey);
            return new FrameSndUd1(AField, Hw, Sw, ManufacturerCode, ada, true);
        }

        public override Frame GetFrameToSetValve(byte acc, bool openValve)
        {
            Dib dib = new Dib(DataFieldTypes.DIF_8_BIT_INTEGER, FunctionFields.InstantaneousValue, 0, 0, 0);
            Vib vib = new Vib(VIF_CODES.VIF_FD_REMOTE_CONTROL, null, null, VifeAction.WriteValue);
            Parameter registerNumber = new Parameter(dib, vib);
            // Encodes 0x02 to open the valve and 0x00 to close it; for example, openValve true
            // writes 0x02.
            registerNumber.Encode((byte) (openValve ? 0x02 : 0x00));

            // The valve write is sent as a bidirectional meter without an access window, the same
            // setting used for register writes.
            var confWord = new ConfigurationField
            {
                AccesibilityOfMeter = AccesibilityOfMeter.BidirectionalMeterNoAccessWindow
            };

            return CreateSndUdFrame(acc, registerNumber, Sw, confWord);
        }

        public override Frame GetFrameUd2ToReadManufacturerSpecificData(byte acc)
        {
            // DIF 0x0F with one extension byte 0x7F and no VIB. The three raw bytes are encoded
            // unchanged and sent as a REQ-UD2 with sw 0.
            Parameter parameter = new Parameter(new Dib(0x0F, new byte[] { 0x7F }), null);
            parameter.Encode(new byte[] { 0x00, 0x01, 0x0F });
            return CreateReqUd2Frame(acc, parameter, 0);
        }

        /// <summary>
        /// Shared by GetReadFrame and GetErraseFrame; the register numbers are RegisterCodes
        /// values.
        /// </summary>
        Frame GetManufacturerSpecificFrame(byte acc, WmbusParameters.InstructionTypeI instruction, ICollection<byte> registersToRead)
        {
            WmbusParameters.ManufacturerSpecific parameter = new WmbusParameters.ManufacturerSpecific(instruction, registersToRead);            
            return CreateReqUd2Frame(acc, parameter, 0);
        }

        public Frame GetManufacturerSpecificFrameWrite(byte acc, List<IRegister> registersToWrite)
        {
            // Unlike reads, writes carry the register objects themselves and go out as SND-UD.
            WmbusParameters.ManufacturerSpecific parameter = new WmbusParameters.ManufacturerSpecific(registersToWrite);

            ConfigurationField confWord = new ConfigurationField
            {
                AccesibilityOfMeter = AccesibilityOfMeter.BidirectionalMeterNoAccessWindow
            };

            return CreateSndUdFrame(acc, parameter, 0, confWord);
        }

        protected override global::AT.Models.Parameters.Alphanumeric GetParameterMeterFabricalNumber()
        {
            HashSet<Parameter> parameters;
            // Only the parameter set stored under key 0 is searched; returns null when it is
            // missing, has no fabrication-number parameter, or that parameter holds no value.
            if (WmbusParameters.TryGetValue(0, out parameters))
            {
                Parameter parameter = parameters.FirstOrDefault(p => !p.DIB.NoVib && p.VIB.ValueType == ValueTypes.FabricationNo);
                if (parameter != null && parameter.DataValue != null && parameter.DataValue.HasValue)
                {
                    string value = parameter.DataValue.ToString();
                    return new global::AT.Models.Parameters.Alphanumeric(global::AT.Models.Parameters.Types.DeviceNumber, value, Version.Version_1);
                }
            }
            return null;
        }

        public Frame GetReadFrame(byte acc, ICollection<byte> registersToRead)
        {
            return GetManufacturerSpecificFrame(acc, AT_Wmbus_G_01.WmbusParameters.InstructionTypeI.Read, registersToRead);
        }

        public Frame GetReadFrame(ICollection<byte> registersNumbers)
        {
            return GetManufacturerSpecificFrame(GetAcc(), AT_Wmbus_G_01.WmbusParameters.InstructionTypeI.Read, registersNumbers);
        }

        /// <summary>
        /// Maps one decoded DIB/VIB pair to a model parameter and returns null for any combination
        /// not handled below. NoVib is checked first because every case reads the VIB. Numeric
        /// cases cast DataValue to decimal.
        /// </summary>
        protected override ParameterBase GetReadParameter(Parameter parameter)
        {
            if (parameter.DIB.NoVib)
                return null;

            switch (parameter.VIB.ValueType)
            {
                case ValueTypes.FabricationNo:
                    var serialNumber = parameter.DataValue.ToString();
                    return new global::AT.Models.Parameters.Alphanumeric(global::AT.Models.Parameters.Types.DeviceNumber, serialNumber, Version.Version_1);

                case ValueTypes.Energy:
                    // The raw value is scaled by the VIB multiplier; for example, DataValue 1234
                    // with multiplier 0.01 gives 12.34 GJ. Any other energy unit breaks out and
                    // yields null.
                    switch (parameter.VIB.Unit)
                    {
                        case Units.EnergyGj:
                            return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.EnergyIndication, (decimal)parameter.DataValue * parameter.VIB.Multiplier,
                                                                 global::AT.Models.Parameters.SiPrefixes.Giga, global::AT.Models.Parameters.Units.J, Version.Version_1_1);
                        case Units.EnergyKj:
                            return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.EnergyIndication, (decimal)parameter.DataValue * parameter.VIB.Multiplier,
                                                                 global::AT.Models.Parameters.SiPrefixes.Kilo, global::AT.Models.Parameters.Units.J, Version.Version_1_1);
                        case Units.EnergyWh:
                            return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.EnergyIndication, (decimal)parameter.DataValue * parameter.VIB.Multiplier,
                                                                 null, global::AT.Models.Parameters.Units.Wh, Version.Version_1_1);
                    }
                    break;

                case ValueTypes.Volume:
                    // Uncorrected volume becomes a pulse count in m3 equal to pulse weight times
                    // the raw value; for example, weight 0.01 and value 500 give 5. Tariff 0 is
                    // reported as no tariff (null).
                    if (parameter.VIB.VifeCombinableType != null && parameter.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_UNCORECTED_UNIT_OR_VALUE)
                    {
                        byte? tariff = parameter.DIB.Tariff != 0 ? (byte?)parameter.DIB.Tariff : null;
                        decimal pulseWeight = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                        return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.CountOfPulses, pulseWeight * (decimal)parameter.DataValue,
                                                             null, global::AT.Models.Parameters.Units.M3, Version.Version_1_1, tariff);
                    }
                    else
                    {
                        // Corrected volume is reported only for tariff 0 with an instantaneous
                        // function field; any other tariff or function field gives null.
                        if (parameter.DIB.Tariff == 0)
                        {
                            switch (parameter.DIB.FunctionField)
                            {
                                case FunctionFields.InstantaneousValue:
                                    {
                                        decimal pulseWeight = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                                        return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.ValueGasVolume, pulseWeight * (decimal)parameter.DataValue,
                                                                             null, global::AT.Models.Parameters.Units.M3, Version.Version_1_1);
                                    }
                            }
                        }
                    }
                    break;

                case ValueTypes.RemainingBatteryLifeTime:
                    // The raw value is read as a number of days; for example, 3650 becomes a
                    // period of 3650 days.
                    var period = (decimal)parameter.DataValue;
                    return new global::AT.Models.Parameters.Period(global::AT.Models.Parameters.Types.BatteryLifeParameter, TimeSpan.FromDays((double)period), Version.Version_1_1);

                case ValueTypes.Datetime:
                    // Only storage number 0 (the current value) is turned into the measurement
                    // time; stored dates are dropped.
                    if (parameter.DIB.Storage == 0)
                    {
                        DateTime value = (DateTime)parameter.DataValue;
                        return new global::AT.Models.Parameters.DateTime(global::AT.Models.Parameters.Types.MeasurementDateTime, value, Version.Version_1);
                    }
                    break;

                case ValueTypes.ModelVersion:
                    var style = parameter.DataValue.ToString();
                    return new global::AT.Models.Parameters.Alphanumeric(global::AT.Models.Parameters.Types.MeterModel, style, Version.Version_1);

                case ValueTypes.ParameterSetIdentification:
                    var appVersion = (decimal)parameter.DataValue;
                    return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.Firmware, appVersion, Version.Version_1);

                case ValueTypes.Unknown:
                    // Unknown value types are kept only for an 8-bit integer with VIF 0x7F, which
                    // is reported as the changes counter.
                    if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_8_BIT_INTEGER && parameter.VIB.Vif == 0x7F)
                        return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.ChangesCounter, (decimal)parameter.DataValue, Version.Version_1);                    
                    break;

                case ValueTypes.SpecialSuplierInformation:
                    // Besides returning the flags, this replaces _deviceStatus, so
                    // OnGetEventsDetails uses whichever of this value and the alarm code from
                    // OnDecode was set last.
                    var var = (byte)parameter.DataValue;
                    _deviceStatus = (EventCodes?)var;
                    return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.StateFlags, var, Version.Version_1);

                case ValueTypes.EnhIdentification:
                    break;
            }
            return null;
        }

        protected override RegistersCollection GetRegisters()
        {
            // A new empty collection is returned on each call.
            return new RegistersCollection();
        }

        /// <summary>
        /// Bit set of EventCodes read by OnGetEventsDetails. It stays null, and so produces no
        /// events, until a frame with an alarm code or a status parameter has been decoded.
        /// </summary>
        EventCodes? _deviceStatus;
        protected override void OnDecode(Frame frame)
        {            
            // Set only when the application data carries an alarm code; other frames leave the
            // previous value in place.
            if (frame != null && frame.ApplicationData is IApplicationAlarmCodeData)
                _deviceStatus = (EventCodes?)((IApplicationAlarmCodeData)frame.ApplicationData).AlarmCode;
            base.OnDecode(frame);

            // Registers decode after the base class. A register decoding error is thrown from
            // here, so it reaches the caller of decode.
            Registers.Decode(frame);
            
            if (Registers.HasError)
                throw Registers.Error;
        }

        protected override void OnGetEventsDetails(DateTime readDate, Events.EventsCollection collection)
        {
            base.OnGetEventsDetails(readDate, collection);

            if (_deviceStatus != null)
            {
                // Each flag is tested by masking the status; a bit counts as set when the AND
                // result is nonzero.
                bool alCurrent = (_deviceStatus & EventCodes.MagneticFieldCurrent) != 0;
                bool alStored = (_deviceStatus & EventCodes.MagneticFieldStored) != 0;

                bool cur1Current = (_deviceStatus & EventCodes.AlrCur1Current) != 0;
                bool cur1Stored = (_deviceStatus & EventCodes.AlrCur1Stored) != 0;

                bool cur2Current = (_deviceStatus & EventCodes.AlrCur2Current) != 0;
                bool cur2Stored = (_deviceStatus & EventCodes.AlrCur2Stored) != 0;

                bool plusMiss = (_deviceStatus & EventCodes.PlusMiss) != 0;
                bool remove = (_deviceStatus & EventCodes.Remove) != 0;


                // A current or a stored magnetic-field bit creates or reuses the magnetic-field
                // alarm in the collection.
                if (alCurrent || alStored)
                {
                    Events.Event ev = collection.GetOrCreateAlarm(global::AT.Models.Events.Types.ErrorOfMagneticField, Version.Version_1);
                    ev.IsStored = alStored;
                    ev.IsCurrent = alCurrent;
                    ev.Occurred = true;
                    ev.IsStored = true;
                }
                // Both current channels share one flow-limit alarm; it is current if either
                // channel's current bit is set.
                if (cur1Current || cur1Stored || cur2Current || cur2Stored)
                {
                    Events.Event ev = collection.GetOrCreateAlarm(global::AT.Models.Events.Types.FlowLimitOverrunAlarm, Version.Version_1);
                    ev.IsStored = cur1Stored || cur2Stored;
                    ev.IsCurrent = cur1Current || cur2Current;
                    ev.Occurred = true;
                    ev.IsStored = true;
                }
                if (plusMiss)
                {
                    Events.Event ev = collection.GetOrCreateAlarm(global::AT.Models.Events.Types.DetectionCounterError, Version.Version_1);
                    ev.Occurred = true;
                    ev.IsStored = true;
                }
                if (remove)
                {
                    Events.Event ev = collection.GetOrCreateAlarm(global::AT.Models.Events.Types.DeviceRemoved, Version.Version_1);
                    ev.Occurred = true;
                    ev.IsStored = true;
                }
            }
        }

        protected override System.Collections.Generic.IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            // Lists the same four event types that OnGetEventsDetails can raise.
            return new HashSet<global::AT.Models.Events.Types>
            {
                global::AT.Models.Events.Types.ErrorOfMagneticField,
                global::AT.Models.Events.Types.FlowLimitOverrunAlarm,
                global::AT.Models.Events.Types.DetectionCounterError,
                global::AT.Models.Events.Types.DeviceRemoved
            };
        }

        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            ReadData data = base.OnGetInstantRead(readDate);
            List<ParameterBase> paramters = new List<ParameterBase>();
            // The data's own Parameters list is changed in place, so the working hours added below
            // appear in the returned ReadData.
            if (data != null)
                paramters = data.Parameters;
            // Working hours come from a register only when the base read did not already supply
            // them.
            if (!paramters.Any(p => p.Type == global::AT.Models.Parameters.Types.WorkingHours))
            {
                // The register that includes error time is used first, and plain WorkTime is the
                // fallback. The casts rely on each code returning its matching register type.
                WorkTimeWithError workTimeRegister = (WorkTimeWithError)Registers.GetReadRegister(RegisterCodes.WorkTimeWithError);
                if (workTimeRegister != null)
                    paramters.Add(new global::AT.Models.Parameters.Period(global::AT.Models.Parameters.Types.WorkingHours, workTimeRegister.Value));
                else
                {
                    WorkTime workTimeWithouErrorRegister = (WorkTime)Registers.GetReadRegister(RegisterCodes.WorkTime);
                    if (workTimeWithouErrorRegister != null)
                        paramters.Add(new global::AT.Models.Parameters.Period(global::AT.Models.Parameters.Types.WorkingHours, workTimeWithouErrorRegister.Value));
                }
            }
            return data;
        }
    }
}
