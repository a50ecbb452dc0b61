/*
 * Models a wM-Bus gas meter for one manufacturer code: it builds outgoing command frames, turns
 * decoded frame parameters into model parameters, and raises alarms from a status byte. Outgoing
 * commands go through CreateSndUdFrame, which wraps one encoded Dib/Vib parameter in an encrypted
 * long-header payload for a SND-UD frame; the alarm request builds a REQ-UD frame instead.
 * Incoming data reaches the device through OnDecode and GetReadParameter, and both of them write
 * the shared _deviceStatus field. OnGetEventsDetails then reads that field bit by bit, so a frame
 * has to be decoded before events are collected, or no status-driven alarm is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals;
using AT.Communication.Devices.Wmbus.Terminals.GasMeters;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using Apt.Utils;
using AT.Communication.Registers;
using System.Collections.Concurrent;
using DateTime = System.DateTime;
using Types = AT.Models.Events.Types;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;
using Frame = AT.Communication.Protocols.Wmbus.Frame;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;
using LongHeaderApplicationData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationData;
using FrameSndUd1 = AT.Communication.Protocols.Wmbus.Oms.FrameSndUd1;
using FrameReqUd1 = AT.Communication.Protocols.Wmbus.Oms.FrameReqUd1;

namespace AT.Communication.Devices.Wmbus.Terminals.Uniflo_GxS
{
    /// <summary>
    /// Urządzenie Uniflo
    /// </summary>
    public class Device : GasMeterDevice<EmptyRegistersCollection>
    {
        #region Private fields
        
        /// <summary>
        /// Maps each status bit of EventCodes to the event type and device path that an alarm for
        /// it is reported under; "1" is the path given to the flow, temperature and valve alarms.
        /// OnGetAvailableEvents publishes the event types from this table, and OnGetEventsDetails
        /// looks up its entries through EventConfiguration.
        /// </summary>
        private static readonly EventsTypesCollection<EventCodes> PrivateEventsConfiguration
	        = new EventsTypesCollection<EventCodes>
            {
                { EventCodes.SystemPowerPulseTempsensorError, new EventTypeDevicePathPair(Types.PowerLow) },
                { EventCodes.BatteryLow, new EventTypeDevicePathPair(Types.BatteryError) },
                { EventCodes.FlowMaxConsumption, new EventTypeDevicePathPair(Types.FlowConsumptionError, "1") },
				{ EventCodes.MotorAdChargeError, new EventTypeDevicePathPair(Types.MotorChargeError) },
                { EventCodes.TempMin, new EventTypeDevicePathPair(Types.SetPointTemperatureMinError, "1") },
                { EventCodes.TempMax, new EventTypeDevicePathPair(Types.SetPointTemperatureMaxError, "1") },
                { EventCodes.ValveLeakageFraudAttemptClockSyncError, new EventTypeDevicePathPair(Types.ValveLeakageError, "1") },
            };
        
        /// <summary>
        /// Shared by every instance of the class and created on the first read of SupportedSw.
        /// </summary>
        private static HashSet<byte> _supportedSw;
        
        /// <summary>
        /// Last status or alarm byte seen, read as a set of EventCodes bits; null until a frame
        /// supplies one. OnDecode and GetReadParameter both overwrite it, so whichever writes last
        /// decides the alarms that OnGetEventsDetails reports.
        /// </summary>
        private EventCodes? _deviceStatus;
        #endregion
        
        #region Public properties
        
        /// <summary>
        /// Model urządzenia <see cref="UnifloGxS"/>
        /// </summary>
        public new UnifloGxS Model
        {
            // Casts whatever the base holds, so the cast throws if base.Model was set to something
            // other than a UnifloGxS.
            get { return (UnifloGxS)base.Model; }
            set { base.Model = value; }
        }
        #endregion
        
        #region Constructors
        
        /// <summary>
        /// Tworzy nową instancję klasy.
        /// </summary>
        /// <param name="timeSynchronizationThreshold">Wartość przekroczenia dla których konieczna jest synchornizacja.</param>
        /// <param name="cryptoEngine">Silnik kryptogrficzny.</param>
        /// <param name="cryptographicKey">Klucz szyfrujący.</param>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // Every new device starts as model _2, and the caller can change it afterwards through
            // Model.
            Model = UnifloGxS._2;
        }

        /// <summary>
        /// Tworzy nową instancję klasy.
        /// </summary>
        /// <param name="cryptoEngine">Silnik kryptogrficzny.</param>
        /// <param name="cryptographicKey">Klucz szyfrujący.</param>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            // Passes null as the synchronization threshold to the base, which is the only
            // difference from the other constructor.
            Model = UnifloGxS._2;
        }
        
        #endregion
        
        #region Base class overrided properties

        /// <summary>
        /// Rodzaj zabezpieczenia dostępu.
        /// </summary>
        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.Afe; }
        }

        /// <summary>
        /// Obsługiwane miary zużyć.
        /// </summary>
	    public override IEnumerable<byte> SupportedSw
	    {
	        // Only the value 32 is accepted; the set is built once and reused on every later call.
	        get { return _supportedSw ?? (_supportedSw = new HashSet<byte> {32, }); }
	    }

        /// <summary>
        /// Trzyliterowy kod producenta.
        /// </summary>
        public override string ManufacturerCode
        {
            get { return "AMX"; }
        }
        
        /// <summary>
        /// Zwraca sposób szyfrowania.
        /// </summary>
        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.AesCbcVZmienny; }
        }

        /// <summary>
        /// Zwraca typ urządzenia.
        /// </summary>
        /// <returns>Typ <see cref="AT.Models.Devices.Types"/></returns>
        public override AT.Models.Devices.Types Type
        {
            get { return AT.Models.Devices.Types.UnifloGxS; }
        }
        
        /// <summary>
        /// Czy rejestry przechowywane w licznikach oznaczone są jako rotacyjne, czy bezwzględne.
        /// </summary>
        /// <returns><c>true</c> dla rejestrów rotacyjnych, <c>false</c> dla rejestrów bezwzględnych.</returns>
        public override bool IsRotaryRegister
        {
            get { return false; }
        }
        
        #endregion
        
        #region Private methods
        
        /// <summary>
        /// Wraps a single already-encoded parameter in a command payload (CI 0x5B) that is
        /// encrypted with CryptoEngine and AesKey and carries the given access number. The sw
        /// argument is used only in the application header, while the outer frame always carries
        /// the device's own Sw; every caller in this class passes sw 0.
        /// </summary>
        private Frame CreateSndUdFrame(byte acc, Parameter parameter, byte sw)
        {
            var parameters = new ParametersCollection();
            parameters.Parameters.Add(parameter);

            // The same configuration field is used in both command builders in this class, marking
            // the meter as bidirectional with no access window.
            var cf = new ConfigurationField {AccesibilityOfMeter = AccesibilityOfMeter.BidirectionalMeterNoAccessWindow, };

            var applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B, AField,
                Hw, sw, ManufacturerCode, acc, 0, cf, parameters, CryptoEngine, AesKey);

            return new FrameSndUd1(AField, Hw, Sw, ManufacturerCode, applicationData, true);
        }
        #endregion
        
        #region Base class overrided methods
        
        /// <summary>
        /// Zwraca dostępne modele wskazanego typu urządzenia
        /// </summary>
        /// <returns>tablica dostępnych modeli</returns>
        public UnifloGxS[] GetAvailableModels()
        {
            // Lists every value defined in the UnifloGxS enum, not only the model currently
            // assigned.
            return EnumExtension.GetValues<UnifloGxS>().ToArray();
        }

        /// <summary>
        /// Zwraca ramkę do wysłania żądania danych alarmowych z URData oraz od URData2.
        /// </summary>
        /// <param name="acc">localnie przechowywany acc.</param>
        /// <returns>Ramka <see cref="Frame"/></returns>
        public Frame GetFrameAlarmRequest(byte acc)
        {
            // Builds an alarm data request: a 4-byte command header (CI 0x5A) with software
            // version 0 and no parameters, sent inside a REQ-UD frame rather than a SND-UD frame.
            var cf = new ConfigurationField {AccesibilityOfMeter = AccesibilityOfMeter.BidirectionalMeterNoAccessWindow, };

            var applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice4Bytes_0x5A
                , AField, Hw, 0, ManufacturerCode, acc, 0, cf, null, CryptoEngine, AesKey);
                
            // Zwróć ramkę z przygotowanym wskazaniam nagłówków i segmentów aplikacyjnej warstwy danych.
            return new FrameReqUd1(AField, Hw, Sw, ManufacturerCode, applicationData, true);
        }
        
        /// <summary>
        /// Zwraca ramkę do resetowania błędów pracy licznika oraz kasowania historii zdarzeń archiwizowanych.
        /// </summary>
        /// <param name="acc">localnie przechowywany acc.</param>
        /// <returns>Ramka <see cref="Frame"/></returns>
        public override Frame GetFrameUd2ToReadManufacturerSpecificData(byte acc)
        {
            // This device offers no such frame, so a caller that asks for one gets a
            // NotSupportedException instead of a frame.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a command that clears the device-specific binary error flags. The Dib is made
        /// from the value 1 and an empty array, and the parameter is encoded with the value 0
        /// before it is passed to CreateSndUdFrame.
        /// </summary>
        public override Frame GetFrameToResetErrors(byte acc)
        {
            // Inicjalizacja nowego parametru VIB/DIB.
            var dib = new Dib(1, ArrayExtension.Empty);
            var vib = new Vib(VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC, null, null,
                VifeAction.Clear);

            // Utworzenie nowego parametru.
            var parameter = new Parameter(dib, vib);

            // Zakodowanie parametru do postaci tablicy bajtów.
            parameter.Encode(0);

            // Zwróć ramkę z przygotowanym wskazaniam nagłówków i segmentów aplikacyjnej warstwy danych.
            return CreateSndUdFrame(acc, parameter, sw: 0);
        }

        /// <summary>
        /// Zwraca ramkę do ustawienia daty urządzenia.
        /// </summary>
        /// <param name="acc">localnie przechowywany acc.</param>
        /// <param name="dateTime">Data.</param>
        /// <returns>Ramka <see cref="Frame"/></returns>
        public override Frame GetFrameToSetDate(byte acc, DateTime dateTime)
        {
            // Inicjalizacja nowych zmiennych VIB/DIB.
            var dib = new Dib(DataFieldTypes.DIF_48_BIT_INTEGER, FunctionFields.InstantaneousValue, 0, 0, 0);

            // Writes the date and time as a 48-bit instantaneous value. Encode(dateTime) fills the
            // data bytes, and CreateSndUdFrame sends them as a write command.
            var vib = new Vib(VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I, null, null, VifeAction.WriteValue);

            // Utworzenie nowego parametru.
            var parameter = new Parameter(dib, vib);

            // Zakodowanie parametru do postaci tablicy bajtów.
            parameter.Encode(dateTime);

            // Zwróć ramkę z przygotowanym wskazaniam nagłówków i segmentów aplikacyjnej warstwy danych.
            return CreateSndUdFrame(acc, parameter, sw: 0);
        }
        
        /// <summary>
        /// Zwraca ramkę do ustawienia stanu zaworu urządzenia.
        /// </summary>
        /// <param name="acc">localnie przechowywany acc.</param>
        /// <param name="openValve">Załącz zawór.</param>
        /// <returns>Ramka <see cref="Frame"/></returns>
        public override Frame GetFrameToSetValve(byte acc, bool openValve)
        {
            // Inicjalizacja nowych zmiennych VIB/DIB.
            var dib = new Dib(DataFieldTypes.DIF_8_BIT_INTEGER, FunctionFields.InstantaneousValue, 0, 0, 0);

            // Remote-control write, using an 8-bit instantaneous value as the payload.
            var vib = new Vib(VIF_CODES.VIF_FD_REMOTE_CONTROL, null, null, VifeAction.WriteValue);

            // Utworzenie nowego parametru.
            var parameter = new Parameter(dib, vib);

            // Opening the valve sends 0x02 and closing it sends 0x00; no other value is produced.
            parameter.Encode((byte)(openValve ? 0x02 : 0x00));

            return CreateSndUdFrame(acc, parameter, sw: 0);
        }

        /// <summary>
        /// Pobierz fabryczny numer licznika.
        /// </summary>
        /// <returns><see cref="Alphanumeric"/></returns>
        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            // Looks only in the parameter set stored under key 0 of WmbusParameters.
            HashSet<Parameter> parameters;
				
            if (WmbusParameters.TryGetValue(0, out parameters))
            {
                // Takes the first parameter that has a VIB and whose value type is the fabrication
                // number; parameters flagged NoVib are skipped before their VIB is read.
                var parameter = parameters.FirstOrDefault(p => !p.DIB.NoVib && p.VIB.ValueType == ValueTypes.FabricationNo);
                // Returns null if the matching parameter is missing, has no data value, or its
                // value is empty, so callers must handle null.
                if (parameter != null && parameter.DataValue != null && parameter.DataValue.HasValue)
                {

                    var value = parameter.DataValue.ToString();

                    return new Alphanumeric(AT.Models.Parameters.Types.MeterFabricalNumber, value);
                }
            }

            return null;
        }

        /// <summary>
        /// Pobiera i konwertuje parametry z ramki do <see cref="ParameterBase"/>
        /// </summary>
        /// <param name="parameter">Odczytywane parametry.</param>
        /// <returns>Parametr urządzenia <see cref="ParameterBase"/></returns>
        protected override ParameterBase GetReadParameter(Parameter parameter)
        {
            // A parameter without a VIB cannot be classified, so nothing is produced for it.
            if (parameter.DIB.NoVib)
                return null;

            // Each value type that is handled yields at most one model parameter. Any combination
            // that is not matched falls through to the final return null, and that parameter is
            // then left out of the result.
            switch (parameter.VIB.ValueType)
            {
                #region FabricationNo
                case ValueTypes.FabricationNo:
                    // Takes the data value's string form as it stands and makes no check on length
                    // or format.
                    var value = parameter.DataValue.ToString();
                    return new Alphanumeric(AT.Models.Parameters.Types.MeterFabricalNumber, value);
                #endregion

                #region Energy
                case ValueTypes.Energy:
                {
                    // Each unit multiplies the raw value by the VIB multiplier; for example, a raw
                    // 150 with multiplier 0.01 gives 1.5. The GJ unit is reported as kilo-prefixed
                    // Wh, the kJ unit as Wh with no prefix, and Wh uses the Numeric defaults. Any
                    // other energy unit returns null.
                    switch (parameter.VIB.Unit)
                    {
                        case Units.EnergyGj:
                            return new Numeric(AT.Models.Parameters.Types.ActualEnergyReading, (decimal) parameter.DataValue*parameter.VIB.Multiplier, SiPrefixes.Kilo, AT.Models.Parameters.Units.Wh);

                        case Units.EnergyKj:
                            return new Numeric(AT.Models.Parameters.Types.ActualEnergyReading, (decimal) parameter.DataValue*parameter.VIB.Multiplier, SiPrefixes.NoPrefix, AT.Models.Parameters.Units.Wh);

                        case Units.EnergyWh:
                            return new Numeric(AT.Models.Parameters.Types.ActualEnergyReading, (decimal) parameter.DataValue*parameter.VIB.Multiplier);
                    }
                }
                // Reached only for an energy unit not listed in the inner switch.
                break;
                #endregion

                #region Value
                case ValueTypes.Volume:
                    {
                        byte? tariff;
                        switch (parameter.VIB.VifeCombinableType)
                        {
                            case VifeCombinableTypes.VIFE_UNCORECTED_UNIT_OR_VALUE:
                                // Tariff 0 means no tariff, so it becomes null; any other tariff
                                // number is passed on to the Numeric.
                                tariff = parameter.DIB.Tariff == 0 ? null : (byte?)parameter.DIB.Tariff;
                                
                                // The volume is the pulse weight times the pulse count; for
                                // example, a weight of 0.01 and a raw 12345 give 123.45 m3.
                                var uncorrectedVolumeWeight = WmbusWaterMeterPulse.GetPulseWeight(parameter);

                                return new Numeric(AT.Models.Parameters.Types.ActualNotCorrectedWaterVolume,
                                                   uncorrectedVolumeWeight*(decimal) parameter.DataValue,
                                                   null, AT.Models.Parameters.Units.M3, null, tariff);

                            default:
                                // With no tariff, both the instantaneous value and the value
                                // recorded during an error state are reported as the current water
                                // volume, using the same pulse-weight scaling.
                                if (parameter.DIB.Tariff == 0)
                                {
                                    if (parameter.DIB.FunctionField == FunctionFields.InstantaneousValue)
                                    {
                                        var pulseWeight = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                                        return new Numeric(AT.Models.Parameters.Types.ActualWaterVolume,
                                                           pulseWeight*(decimal) parameter.DataValue,
                                                           null, AT.Models.Parameters.Units.M3);
                                    }
                                    if (parameter.DIB.FunctionField == FunctionFields.ValueDuringErrState)
                                    {
                                        var pulseWeight = WmbusWaterMeterPulse.GetPulseWeight(parameter);
                                        return new Numeric(AT.Models.Parameters.Types.ActualWaterVolume,
                                                           pulseWeight*(decimal) parameter.DataValue,
                                                           null, AT.Models.Parameters.Units.M3);
                                    }
                                }
                                else if (parameter.DIB.Tariff == 3 && parameter.DIB.Storage == 0x0)
                                {
                                    // When the Dib has tariff 3 and storage 0, this volume-typed
                                    // value is read as a number of days of battery life; for
                                    // example, 3650 becomes a Period of 3650 days.
                                    var days = (decimal)parameter.DataValue;
                                    return new Period(AT.Models.Parameters.Types.BatteryLife,
                                        TimeSpan.FromDays((double)days));
                                }
                                // Any other tariff and storage combination returns null.
                                break;
                        }
                    }
                    break;
                #endregion
                

                #region Datetime
                case ValueTypes.Datetime:
                    // Only storage 0 (the current record) becomes the actual reading time;
                    // timestamps from other storage numbers are dropped.
                    if (parameter.DIB.Storage == 0x0)
                        return new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.ActualDatetimeReading, (System.DateTime)parameter.DataValue);
                    break;
                #endregion

                #region SpecialSuplierInformation/Additional status message
                case ValueTypes.SpecialSuplierInformation:
                    // The status byte is used in two ways: it is stored as EventCodes bits for the
                    // later alarm pass, and it is returned unchanged as a numeric gas volume state
                    // event.
                    var hv = (byte)parameter.DataValue;
                    _deviceStatus = (EventCodes)hv;
                    return new Numeric(AT.Models.Parameters.Types.GasVolumeStateEvent, hv);
                #endregion

                #region ErrorFlagsBinary
                // Error flags and digital outputs are recognised here but give no parameter.
                case ValueTypes.ErrorFlagsBinary:
                    break;
                #endregion

                #region Digital output
                case ValueTypes.DigitalOutput:
                    break;
                #endregion
            }

            return null;
        }

        /// <summary>
        /// Pobierz rejestry.
        /// </summary>
        /// <returns>Instancja klasy <see cref="EmptyRegistersCollection"/></returns>
        protected override EmptyRegistersCollection GetRegisters()
        {
            // This device keeps no registers, so each call hands back a new empty collection.
            return new EmptyRegistersCollection();
        }
        
        /// <summary>
        /// Sprawdza czy konfiguracja urządzenia pasuje do danych nagłówka.
        /// </summary>
        public override bool IsMatched(Header header)
        {
            // A null header is an error. Any mismatch returns false rather than throwing.
            if (header == null)
                throw new ArgumentNullException("header");

            // A header matches only when all three checks pass: hardware version, three-letter
            // manufacturer code, and the radio number decoded from its A field.
            if (Hw != header.Hw)
                return false;

            if (ManufacturerCode != header.MField)
                return false;

            var deviceRadioNumber = DecodeAField(header.AField);
            if (RadioNumber != deviceRadioNumber)
                return false;


            return true;
        }

        /// <summary>
        /// Wywoływane jest podczas odczytu danych z urządzenia.
        /// </summary>
        /// <param name="frame">Otrzymane ramki komunikacyjne.</param>
        protected override void OnDecode(Frame frame)
        {
            // Obsługa danych alarmowych.
            if (frame != null && frame.ApplicationData is IApplicationAlarmCodeData)
            {
                // Only frames whose application data carries an alarm code change the status here;
                // other frames leave _deviceStatus as it was.
                var alarmApplicationData = (IApplicationAlarmCodeData)frame.ApplicationData;

                var alarmCode = alarmApplicationData.AlarmCode;

                // A null alarm code resets the status to null, so alarms from an earlier frame are
                // not carried forward.
                _deviceStatus = alarmCode == null ? default(EventCodes?) : (EventCodes)alarmCode;
            }

            // The status is set before base decoding runs, so any status byte produced during base
            // decoding replaces this one.
            base.OnDecode(frame);
        }
		
        /// <summary>
        /// Returns the device-path pair that PrivateEventsConfiguration holds for the given event
        /// type.
        /// </summary>
        private EventTypeDevicePathPair EventConfiguration(Types key)
        {
            return PrivateEventsConfiguration[key];
        }

        /// <summary>
        /// Wyszukuje zdarzenia w danych.
        /// </summary>
        /// <param name="collection">Kolekcja przechowuająca zdarzenia.</param>
        /// <param name="readDate">Data odczytu</param>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
	    {
			// Events found by the base run first; the status-driven alarms below are then added to
			// the same collection through GetOrCreateAlarm.
			base.OnGetEventsDetails(readDate, collection);
			
	        // alarmy ciągle aktywne
            if ((_deviceStatus.GetValueOrDefault() & EventCodes.SystemPowerPulseTempsensorError) != 0)
            {
                var ev = collection.GetOrCreateAlarm(EventConfiguration(Types.PowerLow));
                ev.Occurred = true;
                ev.IsStored = true;
            }

            if ((_deviceStatus.GetValueOrDefault() & EventCodes.BatteryLow) != 0)
            {
                var ev = collection.GetOrCreateAlarm(EventConfiguration(Types.BatteryError));
                ev.Occurred = true;
                ev.IsStored = true;
            }
            
            if ((_deviceStatus.GetValueOrDefault() & EventCodes.TempMin) != 0)
            {
                var ev = collection.GetOrCreateAlarm(EventConfiguration(Types.SetPointTemperatureMinError));
                ev.Occurred = true;
                ev.IsStored = true;
            }

            if ((_deviceStatus.GetValueOrDefault() & EventCodes.TempMax) != 0)
            {
                var ev = collection.GetOrCreateAlarm(EventConfiguration(Types.SetPointTemperatureMaxError));
                ev.Occurred = true;
                ev.IsStored = true;
            }

            if ((_deviceStatus.GetValueOrDefault() & EventCodes.ValveLeakageFraudAttemptClockSyncError) != 0)
            {
                var ev = collection.GetOrCreateAlarm(EventConfiguration(Types.ValveLeakageError));
                ev.Occurred = true;
                ev.IsStored = true;

                // For the valve alarm, the volume attached is the uncorrected volume recorded
                // during the error state in the V1 read. If there is no V1 read or no such
                // parameter, the alarm is raised without a volume.
                var currentMeterRead = MeterReadToStorageNumberMap
                        .FirstOrDefault(r => r.Type == ReadTypes.V1);

                if (currentMeterRead != null)
                {
                    var v = currentMeterRead.ParametersDuringErrorState
                                            .FirstOrDefault(p => p.Type == AT.Models.Parameters.Types.ActualNotCorrectedWaterVolume);
                    if (v != null)
                    {
                        ev.Volume = (decimal)v.Value;
                    }
                }
            }

            if ((_deviceStatus.GetValueOrDefault() & EventCodes.FlowMaxConsumption) != 0)
            {
                var ev = collection.GetOrCreateAlarm(EventConfiguration(Types.FlowConsumptionError));
                ev.Occurred = true;
                ev.IsStored = true;

                // The flow alarm takes its volume in the same way as the valve alarm, from the V1
                // read's error-state uncorrected volume.
                var currentMeterRead = MeterReadToStorageNumberMap
                        .FirstOrDefault(r => r.Type == ReadTypes.V1);

                if (currentMeterRead != null)
                {
                    var v = currentMeterRead.ParametersDuringErrorState
                                            .FirstOrDefault(p => p.Type == AT.Models.Parameters.Types.ActualNotCorrectedWaterVolume);
                    if (v != null)
                    {
                        ev.Volume = (decimal)v.Value;
                    }
                }
            }

            // This is the last flag checked; each alarm is marked both as occurred and as stored.
            if ((_deviceStatus.GetValueOrDefault() & EventCodes.MotorAdChargeError) != 0)
            {
                var ev = collection.GetOrCreateAlarm(EventConfiguration(Types.MotorChargeError));
                ev.Occurred = true;
                ev.IsStored = true;
            }
	    }

		/// <summary>
        /// Zwraca dostępne zdarzenia.
        /// </summary>
        protected override IEnumerable<Types> OnGetAvailableEvents()
        {
            // The event types offered are exactly those listed in PrivateEventsConfiguration.
            return PrivateEventsConfiguration.EventsTypes;
        }

        #endregion
    }
}
