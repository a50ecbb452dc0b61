/*
 * Models the Uniflo GxE gas meter: it turns decoded wM-BUS parameters into model parameters and
 * events, and builds outgoing command frames. GetReadParameter maps each parameter by value type,
 * unit, tariff and storage, and records an error-flags byte in _deviceStatus. OnDecode stores the
 * alarm code from alarm application data into the same field before handing the frame to the base.
 * OnGetEventsDetails reads _deviceStatus and raises one alarm for each set bit configured in
 * PrivateEventsConfiguration. Command methods build one parameter each and pass it through
 * CreateSndUdFrame, which wraps it in long-header application data and an SND_UD1 frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.GasMeters;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using Apt.Utils;
using Frame = AT.Communication.Protocols.Wmbus.Frame;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;
using LongHeaderApplicationData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationData;
using FrameSndUd1 = AT.Communication.Protocols.Wmbus.Oms.FrameSndUd1;

namespace AT.Communication.Devices.Wmbus.Terminals.Uniflo_GxE
{
    /// <summary>
    /// Класс Uniflo GxE.
    /// </summary>
    public class Device : GasMeterDevice<EmptyRegistersCollection>
    {
        /// <summary>
        /// Created on the first SupportedSw read and shared by every instance; it holds only 24.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        /// <summary>
        /// Статус прибора в чилом выражении.
        /// </summary>
        private EventCodes? _deviceStatus;

        /// <summary>
        /// Модель.
        /// </summary>
        public new UnifloGxE Model
        {
            // The base Model is exposed as UnifloGxE; both constructors start it at
            // UnifloGxE.Unknown.
            get => (UnifloGxE) base.Model;
            set => base.Model = value;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="timeSynchronizationThreshold"></param>
        // ReSharper disable once TooManyDependencies
        public Device(TimeSpan timeSynchronizationThreshold) : base(timeSynchronizationThreshold, null, null)
        {
            // The synchronization threshold goes to the base; the other two base arguments are
            // null.
            Model = UnifloGxE.Unknown;
        } // Device()

        /// <summary>
        /// Конструктор.
        /// </summary>
        public Device() : base(null, null, null)
        {
            Model = UnifloGxE.Unknown;
        } // Device()

        #region Реализация свойств

        /// <summary>
        /// Метод конфигурации безопасности.
        /// </summary>
        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.StaticWrite; }
        } // ConfigurationSecurity

        /// <summary>
        /// Сигнатура прибора.
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> {24}); }
        } // SupportedSw

        /// <summary>
        /// Код производителя.
        /// </summary>
        public override string ManufacturerCode
        {
            get { return "FLO"; }
        } // ManufacturerCode

        /// <summary>
        /// Режим шифрования данных передаваемых в прямом направлении.
        /// </summary>
        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.NoEncryption; }
        } // EncryptionMode

        /// <summary>
        /// Тип прибора.
        /// </summary>
        public override global::AT.Models.Devices.Types Type
        {
            get { return global::AT.Models.Devices.Types.UnifloGxE; }
        } // Type

        /// <summary>
        /// Вращающийся регистр.
        /// </summary>
        public override bool IsRotaryRegister { get { return false; } }

        #endregion

        /// <summary>
        /// Метод создает кадр-запрос SND_UD.
        /// </summary>
        /// <param name="acc">Кадр подтверждения.</param>
        /// <param name="parameter">Параметр.</param>
        /// <param name="sw">Сигнатура прибора.</param>
        /// <returns>Кадр запрос.</returns>
        private Frame CreateSndUdFrame(byte acc, Parameter parameter, byte sw)
        {
            // Each SND_UD frame built here carries exactly one parameter.
            ParametersCollection parameters = new ParametersCollection();
            parameters.Parameters.Add(parameter);
            // The configuration field marks the meter as bidirectional with no access window.
            ConfigurationField controlField = new ConfigurationField
            {
                AccesibilityOfMeter = AccesibilityOfMeter.BidirectionalMeterNoAccessWindow
            };

            // The long header uses CI 0x5B with this device's address, Hw, manufacturer code and
            // the caller's acc counter, plus the crypto engine and key.
            LongHeaderApplicationData applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B,
                AField, Hw, sw, ManufacturerCode, acc, 0, controlField, parameters, CryptoEngine, AesKey);

            // The header gets the sw argument while the outer frame uses the Sw property; every
            // caller in this class passes Sw, so the two agree.
            return new FrameSndUd1(AField, Hw, Sw, ManufacturerCode, applicationData, true);
        } // CreateSndUdFrame()

        /// <summary>
        /// Метод производит получение списка поддерживаемых моделей.
        /// </summary>
        /// <returns>Набор поддерживаемых моделей.</returns>
        public UnifloGxE[] GetAvailableModels()
        {
            // Returns every value EnumExtension.GetValues yields for UnifloGxE.
            return EnumExtension.GetValues<UnifloGxE>().ToArray();
        } //GetAvailableModels

        /// <summary>
        /// Метод возвращает фрейм-запрос данных из аварийной записи.
        /// </summary>
        /// <param name="acc">Счетчик кадров.</param>
        /// <returns>Фрейм-запрос.</returns>
        public Frame GetFrameAlarmRequest(byte acc)
        {
            // The alarm-record request is built by the shared WmbusFrameHelper with this device's
            // crypto engine and key.
            return WmbusFrameHelper.CreateFrameReqUd1AlarmRequest(this, acc, CryptoEngine, AesKey);
        } // GetFrameAlarmRequest()

        /// <summary>
        /// Метод возвращает фрейм-запрос данных из аварийной записи.
        /// </summary>
        public Frame GetFrameAlarmRequest()
        {
            // The counter is taken from GetAcc, then the explicit-acc overload builds the frame.
            byte acc = GetAcc();
            return GetFrameAlarmRequest(acc);
        } // GetFrameAlarmRequest()

        /// <summary>
        /// Метод формирует запрос на очистку флагов ошибок на приборе.
        /// </summary>
        /// <param name="acc">Счетчик кадров.</param>
        /// <returns>Фрейм-запрос.</returns>
        public override Frame GetFrameUd2ToReadManufacturerSpecificData(byte acc)
        {
            // No manufacturer-specific UD2 read exists for this device; calling this always throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        public override Frame GetFrameToResetErrors(byte acc)
        {
            // Resetting errors writes the binary error-flags parameter with the Clear action and
            // an encoded value of 0.
            Dib dib = new Dib(0x01, ArrayExtension.Empty);
            Vib vib = new Vib(VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC, null, null, VifeAction.Clear);
            // ReSharper disable once ArrangeObjectCreationWhenTypeEvident
            Parameter parameter = new Parameter(dib, vib);
            parameter.Encode(0);
            return CreateSndUdFrame(acc, parameter, Sw);
        } // GetFrameToResetErrors()

        /// <summary>
        /// Метод формирует запрос на установку даты.
        /// </summary>
        /// <param name="acc">Счетчик кадров.</param>
        /// <param name="dateTime">Устанавливаемый дата и время.</param>
        /// <returns>Фрейм-запрос.</returns>
        public override Frame GetFrameToSetDate(byte acc, System.DateTime dateTime)
        {
            // The date is sent as a 48-bit integer instantaneous value with the type F/J/I
            // time-and-date VIF and the WriteValue action; Parameter.Encode puts dateTime into the
            // data field.
            Dib dib = new Dib(DataFieldTypes.DIF_48_BIT_INTEGER, FunctionFields.InstantaneousValue, 0, 0, 0);
            Vib vib = new Vib(VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I, null, null, VifeAction.WriteValue);
            Parameter parameter = new Parameter(dib, vib);
            parameter.Encode(dateTime);
            return CreateSndUdFrame(acc, parameter, Sw);
        } // GetFrameToSetDate()

        /// <summary>
        /// Метод формирует запрос на изменение состояния задвижки.
        /// </summary>
        /// <param name="acc">Счетчик кадров.</param>
        /// <param name="openValve">Состояние задвижки.</param>
        /// <returns>Фрейм-запрос.</returns>
        public override Frame GetFrameToSetValve(byte acc, bool openValve)
        {
            // The valve state is sent as a 2-digit BCD digital-output value with the WriteValue
            // action.
            Dib dib = new Dib(DataFieldTypes.DIF_2_DIGIT_BCD, FunctionFields.InstantaneousValue, 0, 0, 1);
            Vib vib = new Vib(VIF_CODES.VIF_FD_DIGITAL_OUTPUT_BINARY, null, null, VifeAction.WriteValue);
            // ReSharper disable once ArrangeObjectCreationWhenTypeEvident
            Parameter parameter = new Parameter(dib, vib);
            // Open is written as 0x01, closed as 0x00.
            parameter.Encode((byte) (openValve ? 0x01 : 0x00));
            return CreateSndUdFrame(acc, parameter, Sw);
        } // GetFrameToSetValve()

        /// <summary>
        /// Метод получения фабричного номера прибора.
        /// </summary>
        /// <returns>Фабричный номер прибора.</returns>
        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            // найдем все параметры с нулевым кодом
            if (WmbusParameters.TryGetValue(0x0000000000000000UL, out HashSet<Parameter> parameters))
            {
                // возьмем первый параметр, который имеет vib и тип значения - fabrication no
                Parameter parameter = parameters.FirstOrDefault(p =>
                                                                p.DIB.NoVib == false &&
                                                                p.VIB.ValueType == ValueTypes.FabricationNo);

                // A match needs a non-null DataValue that has a value; otherwise, or when no
                // parameters sit under code 0, null is returned.
                if (parameter?.DataValue != null && parameter.DataValue.HasValue)
                    return new Alphanumeric(global::AT.Models.Parameters.Types.SerialNumber, parameter.DataValue.ToString());
            }

            return null;
        } // GetParameterMeterFabricalNumber()

        /// <summary>
        /// Метод обработки параметров кадраApplicationUserData.
        /// </summary>
        /// <param name="parameter">Параметр кадра applicationUserData.</param>
        /// <returns>Параметр.</returns>
        protected override ParameterBase GetReadParameter(Parameter parameter)
        {
            // Parameters without a VIB cannot be classified and give null.
            if (parameter.DIB.NoVib)
                return null;

            switch (parameter.VIB.ValueType)
            {
                case ValueTypes.FabricationNo:
                    // The fabrication number is passed through as text.
                    string indicationValue = parameter.DataValue.ToString();
                    return new Alphanumeric(global::AT.Models.Parameters.Types.SerialNumber, indicationValue);

                case ValueTypes.Energy:
                    // Energy keeps its unit as an SI prefix on joules, or as Wh, with the value
                    // equal to DataValue times the VIB multiplier. Units other than GJ, kJ and Wh
                    // give null.
                    switch (parameter.VIB.Unit)
                    {
                        case Protocols.Wmbus.Data.Units.EnergyGj:
                            return new Numeric(global::AT.Models.Parameters.Types.Energy1, (decimal) parameter.DataValue * parameter.VIB.Multiplier,
                                SiPrefixes.Giga, global::AT.Models.Parameters.Units.J, "1");

                        case Protocols.Wmbus.Data.Units.EnergyKj:
                            return new Numeric(global::AT.Models.Parameters.Types.Energy1, (decimal) parameter.DataValue * parameter.VIB.Multiplier,
                                SiPrefixes.Kilo, global::AT.Models.Parameters.Units.J, "1");

                        case Protocols.Wmbus.Data.Units.EnergyWh:
                            return new Numeric(global::AT.Models.Parameters.Types.Energy1, (decimal) parameter.DataValue * parameter.VIB.Multiplier,
                                null, global::AT.Models.Parameters.Units.Wh, "1");
                    } // switch

                    break;

                case ValueTypes.Volume:
                    // Uncorrected volume goes to Channel1; a DIB tariff of 0 becomes a null
                    // tariff, and any other tariff is cast to byte. Volumes here are scaled by
                    // WmbusWaterMeterPulse.GetPulseWeight, not by VIB.Multiplier.
                    if (parameter.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_UNCORECTED_UNIT_OR_VALUE)
                    {
                        byte? tariff = parameter.DIB.Tariff == 0 ? (byte?) null : (byte) parameter.DIB.Tariff;
                        decimal pulseWeight = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                        return new Numeric(global::AT.Models.Parameters.Types.Channel1,  pulseWeight * (decimal)parameter.DataValue, null, global::AT.Models.Parameters.Units.M3, "1", tariff);
                    }
                    else if (parameter.DIB.Tariff == 0)
                    {
                        // Without the uncorrected marker, a tariff-0 volume is used only when it
                        // is an instantaneous value; other function fields give null.
                        switch (parameter.DIB.FunctionField)
                        {
                            case FunctionFields.InstantaneousValue:
                                decimal pulseWeight = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                                // For example, a pulse weight of 0.01 and a raw 12345 give 123.45
                                // m3 on Channel0.
                                return new Numeric(global::AT.Models.Parameters.Types.Channel0, pulseWeight * (decimal)parameter.DataValue,
                                null, global::AT.Models.Parameters.Units.M3, "1");
                        }
                    }
                    else if (parameter.DIB.Tariff == 3 && parameter.DIB.Storage == 0)
                    {
                        // A tariff-3, storage-0 volume is read as an age in days: a raw 30 becomes
                        // a Period of 30 days.
                        decimal periodValue = (decimal)parameter.DataValue;
                        return new Period((global::AT.Models.Parameters.Types.Age), TimeSpan.FromDays((double)periodValue));
                    }
                    // Volumes with any other tariff and storage combination give null.
                    break;


                case ValueTypes.Datetime:
                    // Only the date and time at storage 0 is reported, as DateTimeUtc; other
                    // storages give null.
                    if (parameter.DIB.Storage == 0)
                    {                    
                        System.DateTime dt = (System.DateTime)parameter.DataValue;
                        return new global::AT.Models.Parameters.DateTime(global::AT.Models.Parameters.Types.DateTimeUtc, dt);
                    }
                    break;

                case ValueTypes.ErrorFlagsBinary:
                    // The error-flags byte is kept in _deviceStatus for OnGetEventsDetails and
                    // also returned as the ErrorFlags parameter.
                    _deviceStatus = (EventCodes)(byte) parameter.DataValue;
                	return new global::AT.Models.Parameters.Numeric(global::AT.Models.Parameters.Types.ErrorFlags, (byte)_deviceStatus);

                // Digital output and supplier information are recognised but produce no parameter.
                case ValueTypes.DigitalOutput:
                case ValueTypes.SpecialSuplierInformation:
                    break;
            } // switch

            // Any value type not handled above gives null.
            return null;
        } // GetReadParameter()

        /// <summary>
        /// Получить коллекцию регистров.
        /// </summary>
        /// <returns>Коллекция регистров.</returns>
        protected override EmptyRegistersCollection GetRegisters()
        {
            // ReSharper disable once ArrangeObjectCreationWhenTypeEvident
            return new EmptyRegistersCollection();
        } // GetRegisters()

        /// <summary>
        /// Метод обработки параметров кадра applicationUserData.
        /// </summary>
        /// <param name="frame">Параметр кадра applicationUserData.</param>
        protected override void OnDecode(Frame frame)
        {
            // Only application data implementing IApplicationAlarmCodeData changes the status, and
            // a null AlarmCode there clears _deviceStatus.
            if(frame!= null && frame.ApplicationData is IApplicationAlarmCodeData alarmCodeData)
            {
                byte? alarmCode = alarmCodeData.AlarmCode;
                _deviceStatus = (EventCodes?)alarmCode;
            }
           
            // The base decoding runs for every frame, with or without alarm data.
            base.OnDecode(frame);

        } // OnDecode()

        /// <summary>
        /// Maps the four status bits this device reports to event types; only MaximalChannelReading
        /// carries the device path "1". OnGetAvailableEvents lists every entry, but raising a new
        /// entry also needs a matching bit check in OnGetEventsDetails.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration = new EventsTypesCollection<EventCodes>
        {
            { EventCodes.SystemPowerPulseError, new EventTypeDevicePathPair(global::AT.Models.Events.Types.InternalSensorError, null) },
            { EventCodes.BatteryLow, new EventTypeDevicePathPair(global::AT.Models.Events.Types.BatteryLow, null) },
            { EventCodes.FlowMaxConsumption, new EventTypeDevicePathPair(global::AT.Models.Events.Types.MaximalChannelReading, "1") },
            { EventCodes.MotorAdChargeError, new EventTypeDevicePathPair(global::AT.Models.Events.Types.ListLimitsEvents, null) }
        };

        /// <summary>
        /// Конфигурация пользовательского события.
        /// </summary>
        /// <param name="key">Код события.</param>
        /// <returns>Тип события и его путь.</returns>
        private EventTypeDevicePathPair EventConfiguration(global::AT.Models.Events.Types key)
        {
            // Looks up the pair by event type through the collection indexer; each type passed
            // from OnGetEventsDetails is one of the four configured.
            return PrivateEventsConfiguration[key];
        } // EventConfiguration()

        protected override void OnGetEventsDetails(System.DateTime readDate, EventsCollection collection)
        {
            // Base events are collected first, then status bits add or update alarms in the same
            // collection.
            base.OnGetEventsDetails(readDate, collection);

            // Without a recorded status, no device-specific alarms are added; clear bits leave the
            // collection untouched.
            if (_deviceStatus.HasValue)
            {
                // Each set bit gets or creates its alarm and marks it occurred and stored. Several
                // bits can be set at once; for example, BatteryLow together with
                // FlowMaxConsumption raises two alarms.
                if ((_deviceStatus & EventCodes.SystemPowerPulseError) != 0)
                {
                    Event evtDevicetError = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.InternalSensorError));
                    evtDevicetError.Occurred = true;
                    evtDevicetError.IsStored = true;
                }

                if ((_deviceStatus & EventCodes.BatteryLow) != 0)
                {
                    Event evtDevicetError = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.BatteryLow));
                    evtDevicetError.Occurred = true;
                    evtDevicetError.IsStored = true;
                }

                if ((_deviceStatus & EventCodes.FlowMaxConsumption) != 0)
                {
                    Event evtDevicetError = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.MaximalChannelReading));
                    evtDevicetError.Occurred = true;
                    evtDevicetError.IsStored = true;
                }

                if ((_deviceStatus & EventCodes.MotorAdChargeError) != 0)
                {
                    Event evtDevicetError = collection.GetOrCreateAlarm(EventConfiguration(global::AT.Models.Events.Types.ListLimitsEvents));
                    evtDevicetError.Occurred = true;
                    evtDevicetError.IsStored = true;
                }
            }
        } // OnGetEventsDetails()

        /// <summary>
        /// Перечислить доступные события.
        /// </summary>
        /// <returns>Перечень доступных событий.</returns>
        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            // The available events are exactly the four types configured in
            // PrivateEventsConfiguration.
            return PrivateEventsConfiguration.EventsTypes;
        } // OnGetAvailableEvents()
    } // class Device
}
