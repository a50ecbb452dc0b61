/*
 * Adapts one wireless M-Bus water terminal to the shared Wmbus device base: it turns incoming
 * frames into register values and builds outgoing command frames. Decode rewraps generic frames
 * into the terminal's own Frame type using the device's crypto engine and AES key. OnDecode then
 * switches on the answer's CI field code and copies fields, stored readings and event flags into
 * Registers. GetDeviceDateTime and GetParameterMeterFabricalNumber read those registers back and
 * return null values when the register they look up is absent. On the command side, every frame is
 * built from a header made of the device's A field, Hw, Sw and manufacturer code plus an address
 * derived from the same values, and GetCommand and GetCommands cover the same six command types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AT.Communication.Protocols;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Answers;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Communication.Registers.APT_WMBUS_NA_1;
using AT.Communication.Registers.Bases;
using AT.Communication.Registers.Events;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Parameters;
using AT.Prototypes;
using System.Collections;
using AT.Models.Events;
using Header = AT.Communication.Protocols.Wmbus.DataLinkLayer.Header;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands;
using Address = AT.Communication.Protocols.APT_WMBUS_NA_1.Address;
using CiFieldCodes = AT.Communication.Protocols.APT_WMBUS_NA_1.CiFieldCodes;
using FieldsNumbers = AT.Communication.Protocols.APT_WMBUS_NA_1.FieldsNumbers;
using ManufacturerSpecificAppDataBase = AT.Communication.Protocols.APT_WMBUS_NA_1.ManufacturerSpecificAppDataBase;
using FieldBase = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases.FieldBase;
using VPerRevValues = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.VPerRevValues;
using ReadingsPeriod = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.ReadingsPeriod;
using DeviceDateTimeCorrection = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.DeviceDateTimeCorrection;
using Answers = AT.Communication.Protocols.APT_WMBUS_NA_1.Answers;
using Commands = AT.Communication.Protocols.APT_WMBUS_NA_1.Commands;


namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1
{
    /// <summary>
    /// Терминал APT_WMBUS_NA_1.
    /// </summary>
    public class Device : Wmbus.Device<RegistersCollection>
    {
        #region Свойства

        /// <summary>
        /// Минимальное значение заводского номера.
        /// </summary>
        public override uint MinRadioNumber { get; } = 000000;

        /// <summary>
        /// Максимальное значение заводского номера.
        /// </summary>
        public override uint MaxRadioNumber { get; } = 99999999;

        /// <summary>
        /// Код изготовителя.
        /// </summary>
        public override string ManufacturerCode { get; } = "APA";

        /// <summary>
        /// Тип измерительного прибора.
        /// </summary>
        public override MeterTypes MeterType { get { return MeterTypes.Water; } }

        /// <summary>
        /// Режим шифрования.
        /// </summary>
        public override EncryptionModes EncryptionMode { get; }

        /// <summary>
        /// Модель устройства.
        /// </summary>
        public new AptWmbusNa1 Model { get { return (AptWmbusNa1)base.Model; } set { base.Model = value; } }

        /// <summary>
        /// Тип устройства.
        /// </summary>
        public override global::AT.Models.Devices.Types Type { get { return global::AT.Models.Devices.Types.APT_WMBUS_NA_1; } }

        /// <summary>
        /// Версия аппаратного обеспечения.
        /// </summary>
        public override byte Hw { get; } = 7;

        /// <summary>
        /// Список поддерживаемых версий софта.
        /// </summary>
        public override IEnumerable<byte> SupportedSw { get; } = new byte[] { 20 };

        /// <summary>
        /// Версия программного обеспечения.
        /// </summary>
        public override byte Sw { get; } = 20;

        /// <summary>
        /// Является ли регистр устройства ротационным.
        /// </summary>
        public override bool IsRotaryRegister { get; } = false;

        /// <summary>
        /// Тип безопасности конфигурации устройства.
        /// </summary>
        public override TypeOfConfigurationSecurity ConfigurationSecurity { get; }

        /// <summary>
        /// Список регистров, которые можно выбирать в конфигурации и которые могут формировать сирены.
        /// </summary>
        public override ICollection<byte> AvailableRegistersToAlarms { get; } = null;

        #endregion

        /// <summary>
        /// Passes the time-sync threshold, crypto engine and key to the Wmbus base. This class uses
        /// the base's CryptoEngine and AesKey properties for every frame it rewraps and every
        /// command it builds.
        /// </summary>
        public Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // Starts as the Unknown model. The Model property hides the base one and casts
            // base.Model to AptWmbusNa1 on every get, so any value stored in base.Model must be of
            // that type or the getter throws InvalidCastException.
            Model = AptWmbusNa1.Unknown;
        }

        /// <summary>
        /// Декодирование фрейма или части фрейма, пришедшей от устройства.
        /// </summary>
        /// <param name="frame">Фрейм.</param>
        public override void Decode(Frame frame)
        {
            // A frame that already has the terminal's own Frame type is left as it is. Any other
            // frame with encoded bytes is rebuilt from those bytes with this device's crypto
            // engine and AES key, keeping its HasCrc setting, so the payload can be parsed as this
            // terminal's answers. A null frame, or one whose EncodedData is null, is passed on
            // unchanged.
            if (!(frame is Communication.Protocols.APT_WMBUS_NA_1.Frame))
                if (frame?.EncodedData != null)
                    frame = new Communication.Protocols.APT_WMBUS_NA_1.Frame(frame.EncodedData, CryptoEngine, AesKey, frame.HasCrc);

            base.Decode(frame);
        }

        /// <summary>
        /// Создание коллекции регистров.
        /// </summary>
        /// <returns>Коллекция регистров.</returns>
        protected override RegistersCollection GetRegisters()
        {
            // Returns a new, empty collection. OnDecode fills it through SetRegister, SetEvent,
            // SetEventFlags and the StoredReadNumbersOfPulses slots.
            return new RegistersCollection();
        }

        /// <summary>
        /// Обновляет регистры устройства.
        /// </summary>
        /// <param name="frame">Фрейм с данными.</param>
        protected override void OnDecode(Frame frame)
        {
            // Only manufacturer-specific application data is handled. A null frame, a null payload
            // or a payload of any other type returns here and leaves the registers as they were.
            var answer = frame?.ApplicationData as ManufacturerSpecificAppDataBase;
            if (answer == null)
                return;

            // ReSharper disable once PossibleInvalidCastException
            var code = (CiFieldCodes) answer.CiField;
            // The CI field selects the answer layout. Each case casts with as and then reads
            // members directly, so it relies on the answer object having the type that belongs to
            // its code. Codes without a case change nothing, and that includes values that match
            // no enum member.
            switch (code)
            {
                // A0 and A1 share one path. The current pulse weight, pulse count and device clock
                // go to registers, the stored reading goes into slot 0, and then the event flags
                // are updated.
                case CiFieldCodes.A0:
                case CiFieldCodes.A1:
                    var currentRead = answer as FrameT1Base;
                    Registers.SetRegister(currentRead.VPerRev);
                    Registers.SetRegister(currentRead.NumberOfPulses);
                    Registers.SetRegister(currentRead.DeviceDateTime);

                    // Slot 0 is created on first use and then reused in place, so each A0/A1
                    // answer overwrites its pulse count, date and volume. A5 answers assign whole
                    // entries to the same slots and replace the object held here.
                    if (Registers.StoredReadNumbersOfPulses[0] == null) Registers.StoredReadNumbersOfPulses[0] = new ReadingEntry();
                    // The pulse count is decoded from the answer field's raw Data rather than
                    // stored as a register, so the entry keeps its own NumberOfPulses object.
                    Registers.StoredReadNumbersOfPulses[0].NumberOfPulses.Decode(currentRead.StoredReadNumberOfPulses.Data);
                    Registers.StoredReadNumbersOfPulses[0].DateTime = currentRead.StoredReadDateTime;
                    // Volume is the stored pulse count times the pulse weight's multiplier,
                    // divided by 1000. For example, 1500 pulses with a multiplier of 2 give 1500 *
                    // 2 / 1000 = 3.
                    Registers.StoredReadNumbersOfPulses[0].Volume =
                        currentRead.StoredReadNumberOfPulses.Value * currentRead.VPerRev.Multiplier / 1000;

                    // Each stored-event key is passed on with its stored value. The current value
                    // is looked up by the same key, and null is passed when CurrentEvents has no
                    // entry for it. Keys that appear only in CurrentEvents are never visited.
                    foreach (var storedEvent in currentRead.StoredEvents)
                        Registers.SetEventFlags(storedEvent.Key,
                            currentRead.CurrentEvents.ContainsKey(storedEvent.Key)
                                ? currentRead.CurrentEvents[storedEvent.Key]
                                : null, storedEvent.Value);
                    break;
                // A5 answers the stored-readings command. Along with the pulse weight and device
                // clock, it refreshes the reading period and all four reading date parts: month,
                // day of month, day of week and hour.
                case CiFieldCodes.A5:
                    var storedReads = answer as Answers.ReadStoredReadings;
                    Registers.SetRegister(storedReads.VPerRev);
                    Registers.SetRegister(storedReads.DeviceDateTime);
                    Registers.SetRegister(storedReads.ReadingsPeriod);
                    Registers.SetRegister(storedReads.ReadingDateTime.Month);
                    Registers.SetRegister(storedReads.ReadingDateTime.DayOfMonth);
                    Registers.SetRegister(storedReads.ReadingDateTime.DayOfWeek);
                    Registers.SetRegister(storedReads.ReadingDateTime.Hour);
                    // Slots 0 to Length − 1 are replaced by the answer's entries, and slots past
                    // the answer's length keep what they held. A0/A1 also writes slot 0, so there
                    // the answer decoded last wins.
                    for (var i = 0; i < storedReads.ReadingPulseWeights.Length; i++)
                        Registers.StoredReadNumbersOfPulses[i] = storedReads.ReadingPulseWeights[i];
                    break;
                case CiFieldCodes.A2:
                    // A2 answers the stored-events command. The pulse weight is not passed to
                    // SetRegister. Instead the register is fetched with GetOrCreateRegister by the
                    // answer field's number, cast to VPerRev, and the answer's value is encoded
                    // into it, so the register at that number must be a VPerRev.
                    var storedEvents = answer as Answers.ReadStoredEvents;
                    ((VPerRev)Registers.GetOrCreateRegister(storedEvents.VPerRev.Number)).Encode(storedEvents.VPerRev.Value);
                    // Only the events named in ReadEventsFlags are copied, and each flag picks one
                    // event object from the answer. A flag outside the eleven cases below is
                    // skipped without error.
                    foreach (var readEventsFlag in storedEvents.ReadEventsFlags)
                        switch (readEventsFlag)
                        {
                            case ReadEventsFlags.MinimumFlow:
                                Registers.SetEvent(storedEvents.MinimumFlow);
                                break;
                            case ReadEventsFlags.MaximumFlow:
                                Registers.SetEvent(storedEvents.MaximumFlow);
                                break;
                            case ReadEventsFlags.ReverseFlow:
                                Registers.SetEvent(storedEvents.ReverseFlow);
                                break;
                            case ReadEventsFlags.MeasurementWithoutChange:
                                Registers.SetEvent(storedEvents.MeasurementWithoutChange);
                                break;
                            // The Leakage flag maps to the answer's WaterLeakage member.
                            case ReadEventsFlags.Leakage:
                                Registers.SetEvent(storedEvents.WaterLeakage);
                                break;
                            case ReadEventsFlags.DeviceRemoved:
                                Registers.SetEvent(storedEvents.DeviceRemoved);
                                break;
                            case ReadEventsFlags.MagneticField:
                                Registers.SetEvent(storedEvents.MagneticField);
                                break;
                            case ReadEventsFlags.LowBatteryVoltage:
                                Registers.SetEvent(storedEvents.LowBatteryVoltage);
                                break;
                            case ReadEventsFlags.BatteryPowerOverflow:
                                Registers.SetEvent(storedEvents.BatteryPowerOverflow);
                                break;
                            // IncorrectTemperature maps to the IncorrectWorkTimeTemperature
                            // member.
                            case ReadEventsFlags.IncorrectTemperature:
                                Registers.SetEvent(storedEvents.IncorrectWorkTimeTemperature);
                                break;
                            case ReadEventsFlags.DeviceAccessError:
                                Registers.SetEvent(storedEvents.DeviceAccessError);
                                break;
                        }
                    break;
                // A3 answers the configuration read. It covers serial number, clock, volume,
                // reading period and date parts, six auto-reset periods, the five threshold
                // groups, battery threshold and time zone, and most of these are the same groups
                // that GetWriteConfigurationFrame encodes. Each member becomes its own register.
                case CiFieldCodes.A3:
                    var configuration = answer as Answers.ReadConfiguration;
                    // GetParameterMeterFabricalNumber reads this value back by
                    // FieldsNumbers.SerialNumber.
                    Registers.SetRegister(configuration.SerialNumber);
                    // A0/A1 and A5 answers also set the device clock, and GetDeviceDateTime reads
                    // it back through FieldsNumbers.DeviceDateTime.
                    Registers.SetRegister(configuration.DeviceDateTime);
                    Registers.SetRegister(configuration.Volume.VPerRev);
                    Registers.SetRegister(configuration.Volume.NumberOfPulses);
                    Registers.SetRegister(configuration.ReadingsPeriod);
                    Registers.SetRegister(configuration.ReadingDateTime.Month);
                    Registers.SetRegister(configuration.ReadingDateTime.DayOfMonth);
                    Registers.SetRegister(configuration.ReadingDateTime.DayOfWeek);
                    Registers.SetRegister(configuration.ReadingDateTime.Hour);
                    Registers.SetRegister(configuration.AutoResetEventsPeriods.Volume);
                    Registers.SetRegister(configuration.AutoResetEventsPeriods.MaximumMinimumFlow);
                    Registers.SetRegister(configuration.AutoResetEventsPeriods.ReverseFlow);
                    Registers.SetRegister(configuration.AutoResetEventsPeriods.MeasurementWithoutChange);
                    Registers.SetRegister(configuration.AutoResetEventsPeriods.Leakage);
                    Registers.SetRegister(configuration.AutoResetEventsPeriods.DeviceRemoved);
                    Registers.SetRegister(configuration.MinimumFlowThreshold.Duration);
                    Registers.SetRegister(configuration.MinimumFlowThreshold.Threshold);
                    Registers.SetRegister(configuration.MaximumFlowThreshold.Duration);
                    Registers.SetRegister(configuration.MaximumFlowThreshold.Threshold);
                    Registers.SetRegister(configuration.ReverseVolumeThreshold.VolumeThreshold);
                    Registers.SetRegister(configuration.ReverseVolumeThreshold.FlowThreshold);
                    Registers.SetRegister(configuration.MeasurementWithoutChangeThreshold.VolumeDuringTheDay);
                    Registers.SetRegister(configuration.MeasurementWithoutChangeThreshold.VolumeDuringPeriod);
                    Registers.SetRegister(configuration.MeasurementWithoutChangeThreshold.Period);
                    Registers.SetRegister(configuration.LeakageThreshold.Duration);
                    Registers.SetRegister(configuration.LeakageThreshold.Threshold);
                    Registers.SetRegister(configuration.BatteryThreshold);
                    Registers.SetRegister(configuration.TimeZone);
                    break;
                // A4 answers the diagnostics read. Volume, flow, battery, temperature, work-time
                // buckets, three channels of signal levels, tip positions, radio counters and the
                // firmware, hardware and bootloader versions become registers. Processor reset,
                // program error and tip error become events.
                case CiFieldCodes.A4:
                    var diagnosticRead = answer as Answers.ReadDiagnosticParameters;
                    Registers.SetRegister(diagnosticRead.VPerRev);
                    Registers.SetRegister(diagnosticRead.Volume);
                    Registers.SetRegister(diagnosticRead.NumberOfReversePulses);
                    Registers.SetRegister(diagnosticRead.Flow);
                    Registers.SetRegister(diagnosticRead.BatteryVoltage);
                    Registers.SetRegister(diagnosticRead.BatteryEnergy);
                    Registers.SetRegister(diagnosticRead.BatteryState);
                    Registers.SetRegister(diagnosticRead.Temperature);
                    Registers.SetRegister(diagnosticRead.WorkTime_15_10);
                    Registers.SetRegister(diagnosticRead.WorkTime_10_15);
                    Registers.SetRegister(diagnosticRead.WorkTime_15_25);
                    Registers.SetRegister(diagnosticRead.WorkTime_25_30);
                    Registers.SetRegister(diagnosticRead.WorkTime_30_60);
                    Registers.SetRegister(diagnosticRead.WorkTimeOutOfRange_15_60);
                    Registers.SetRegister(diagnosticRead.Signal1Level);
                    Registers.SetRegister(diagnosticRead.Signal2Level);
                    Registers.SetRegister(diagnosticRead.Signal3Level);
                    Registers.SetRegister(diagnosticRead.Signal1MinLevel);
                    Registers.SetRegister(diagnosticRead.Signal2MinLevel);
                    Registers.SetRegister(diagnosticRead.Signal3MinLevel);
                    Registers.SetRegister(diagnosticRead.Signal1MaxLevel);
                    Registers.SetRegister(diagnosticRead.Signal2MaxLevel);
                    Registers.SetRegister(diagnosticRead.Signal3MaxLevel);
                    Registers.SetRegister(diagnosticRead.Signal1ThresholdLevel);
                    Registers.SetRegister(diagnosticRead.Signal2ThresholdLevel);
                    Registers.SetRegister(diagnosticRead.Signal3ThresholdLevel);
                    Registers.SetRegister(diagnosticRead.CurrentTipPosition);
                    Registers.SetRegister(diagnosticRead.PreviousTipPosition);
                    Registers.SetRegister(diagnosticRead.TotalTransmisionsCount);
                    Registers.SetRegister(diagnosticRead.TotalSentFrames);
                    Registers.SetRegister(diagnosticRead.NumberOfCredits);
                    Registers.SetRegister(diagnosticRead.NumberOfListeningCredits);
                    Registers.SetRegister(diagnosticRead.FirmwareVersion);
                    Registers.SetRegister(diagnosticRead.HardwareVersion);
                    Registers.SetRegister(diagnosticRead.BootloaderVersion);
                    // In the A2 path, events are chosen by flags. Here all three events are set
                    // for every A4 answer, with no filtering.
                    Registers.SetEvent(diagnosticRead.ProcessorReset);
                    Registers.SetEvent(diagnosticRead.ProgramError);
                    Registers.SetEvent(diagnosticRead.TipError);
                    break;
                // Af carries the current resonant-signal levels, device temperature, RSSI and AFC
                // as registers. It does not touch stored readings or events.
                case CiFieldCodes.Af:
                    var currentParameters = answer as FrameT1Af;
                    Registers.SetRegister(currentParameters.TheLevelOfTheSignalSystemResonant1);
                    Registers.SetRegister(currentParameters.TheLevelOfTheSignalSystemResonant2);
                    Registers.SetRegister(currentParameters.TheLevelOfTheSignalSystemResonant3);
                    Registers.SetRegister(currentParameters.TheMinimumLevelOfTheSignalSystemResonant1);
                    Registers.SetRegister(currentParameters.TheMinimumLevelOfTheSignalSystemResonant2);
                    Registers.SetRegister(currentParameters.TheMinimumLevelOfTheSignalSystemResonant3);
                    Registers.SetRegister(currentParameters.TheMaximumLevelOfTheSignalSystemResonant1);
                    Registers.SetRegister(currentParameters.TheMaximumLevelOfTheSignalSystemResonant2);
                    Registers.SetRegister(currentParameters.TheMaximumLevelOfTheSignalSystemResonant3);
                    Registers.SetRegister(currentParameters.DeviceTemperature);
                    Registers.SetRegister(currentParameters.TheLevelOfRssi);
                    Registers.SetRegister(currentParameters.TheLevelOfAfc);
                    break;
            }
        }

        #region Обработка событий

        /// <summary>
        /// Получение типов имеющихся у устройства событий.
        /// </summary>
        /// <returns>Список типов событий.</returns>
        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            // A new array of thirteen event types is built on every call, so a caller that changes
            // the array has no effect on later calls.
            return new[]
                    {
                        global::AT.Models.Events.Types.BackflowStart,
                        global::AT.Models.Events.Types.BackflowEnd,
                        global::AT.Models.Events.Types.ColdAmbientTemperature,
                        global::AT.Models.Events.Types.ColdOverflowStart,
                        global::AT.Models.Events.Types.ColdOverflowEnd,
                        global::AT.Models.Events.Types.CounterBreak,
                        global::AT.Models.Events.Types.StartEngineInBackwardRotation,
                        global::AT.Models.Events.Types.EndEngineInBackwardRotation,
                        global::AT.Models.Events.Types.MagneticField,
                        global::AT.Models.Events.Types.ConstantLeakages,
                        global::AT.Models.Events.Types.WaterLeakage,
                        global::AT.Models.Events.Types.BatteryDischarge,
                        global::AT.Models.Events.Types.WatherWithoutFlow
                    };
        }

        /// <summary>
        /// Создание коллекции событий.
        /// </summary>
        /// <param name="readDate">Дата и время считывания.</param>
        /// <param name="collection">Коллекция событий для наполнения.</param>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            // Нет журнала событий.
        }

        #endregion

        #region Чтение

        /// <summary>
        /// Считаны ли накопленные показания?
        /// </summary>
        /// <returns>Да\нет.</returns>
        protected override bool AreLoggedReadsReceived()
        {
            // Reports false on every call. The logged-read and instant-read overrides below return
            // no data either.
            return false;
        }

        /// <summary>
        /// Получение логгируемых показаний.
        /// </summary>
        /// <param name="readDate">Дата и время считывания.</param>
        /// <param name="isSureReading">Признак достоверности считывания.</param>
        /// <returns>Считанный набор данных.</returns>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            // Returns an empty array rather than null for every read date and certainty flag.
            return new ReadData[0];
        }

        /// <summary>
        /// Получение мгновенных показаний.
        /// </summary>
        /// <param name="readDate">Дата и время считывания.</param>
        /// <returns>Считанный набор данных.</returns>
        protected override Communication.Reads.ReadData OnGetInstantRead(DateTime readDate)
        {
            return null;
        }

        #endregion Чтение

        #region Получение информации об устройстве

        /// <summary>
        /// Получение заводского номера устройства.
        /// </summary>
        /// <returns>Заводской номер устройства.</returns>
        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            // Looks up the serial-number register. If none is present the parameter is null.
            // Otherwise the register's ValueObject is turned into text with ToString and wrapped
            // as a fabrication-number parameter.
            var meterNumber = Registers.GetReadRegister((byte)FieldsNumbers.SerialNumber);
            return meterNumber == null
                // ReSharper disable once PossibleInvalidCastException
                ? null
                : new Alphanumeric(global::AT.Models.Parameters.Types.FabricalNumberUnderStuff1, meterNumber.ValueObject.ToString(), "1");
        }

        /// <summary>
        /// Получение даты\времени устройства.
        /// </summary>
        /// <returns>Дата\время устройства.</returns>
        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            // The DeviceDateTime register comes first. If it exists but IsRead is false, the
            // result holds null and the correction register is not consulted at all.
            var read = Registers.GetReadRegister((byte) FieldsNumbers.DeviceDateTime);
            if (read != null)
                return new DeviceDateAndTime(read.IsRead ? (DateTime?) read.ValueObject : null);

            // DeviceDateTimeCorrection is tried only when there is no DeviceDateTime register.
            // With neither register present, the method still returns a DeviceDateAndTime object
            // that holds null, not a null reference.
            read = Registers.GetReadRegister((byte) FieldsNumbers.DeviceDateTimeCorrection);
            return read != null ? new DeviceDateAndTime(read.IsRead ? (DateTime?) read.ValueObject : null) : new DeviceDateAndTime(null);
        }

        #endregion

        #region Команды

        /// <summary>
        /// Получение команды по закодированным данным.
        /// </summary>
        /// <param name="encodedData">Закодированные данные.</param>
        /// <returns>Команда.</returns>
        public CommandBase GetCommand(byte[] encodedData)
        {
            // A null array throws ArgumentNullException. An empty array has no CI byte to switch
            // on, so it returns null.
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            if (encodedData.Length == 0)
                return null;

            CommandBase command;

            // ReSharper disable once PossibleInvalidCastException
            var cid = (CiFieldCodes)encodedData[0];
            // The first byte is read as the CI field and picks the command type. The whole array,
            // CI byte included, is then handed to that command's Decode.
            switch (cid)
            {
                case CiFieldCodes.B0:
                    command = new ReadCommandBase(CryptoEngine, AesKey);
                    break;
                case CiFieldCodes.B2:
                    command = new ResetEvents(CryptoEngine, AesKey);
                    break;
                case CiFieldCodes.B3:
                    command = new WriteConfiguration(CryptoEngine, AesKey);
                    break;
                case CiFieldCodes.B5:
                    command = new SetAesKey(CryptoEngine, AesKey);
                    break;
                // EndFacMode is the only command here that is built without the crypto engine and
                // key.
                case CiFieldCodes.B6:
                    command = new EndFacMode();
                    break;
                case CiFieldCodes.B4:
                    command = new TurnOnOffStorageSleepMode(CryptoEngine, AesKey);
                    break;
                // An unrecognised CI byte gives null, and no Decode is attempted.
                default:
                    command = null;
                    break;
            }

            command?.Decode(encodedData);

            return command;
        }

        /// <summary>
        /// Получение списка доступных команд.
        /// </summary>
        /// <returns>Список доступных команд.</returns>
        public CommandBase[] GetCommands()
        {
            // Builds one fresh instance of each of the same six types that GetCommand recognises.
            // Every instance except EndFacMode shares this device's crypto engine and current AES
            // key.
            return new CommandBase[]
                   {
                       new ReadCommandBase(CryptoEngine, AesKey),
                       new ResetEvents(CryptoEngine, AesKey),
                       new WriteConfiguration(CryptoEngine, AesKey),
                       new SetAesKey(CryptoEngine, AesKey),
                       new EndFacMode(),
                       new TurnOnOffStorageSleepMode(CryptoEngine, AesKey)
                   };
        }

        /// <summary>
        /// Получение фрейма команды чтения настроек устройства.
        /// </summary>
        /// <returns>Фрейм.</returns>
        internal Frame GetReadConfigurationFrame()
        {
            // The four read builders and GetTurnOnFirmwareUpdateModeFrame use C field 0x43. The
            // write builders use 0x73, and the factory-mode exit uses 0x40. Each command is given
            // the crypto engine, the current AES key, a freshly built address and the value
            // GetAcc() returns at the time of the call.
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Commands.ReadConfiguration(CryptoEngine, AesKey, GetAddress(), GetAcc()),
                true);
        }

        /// <summary>
        /// Получение фрейма команды чтения сохранённых показаний на фиксированные даты.
        /// </summary>
        /// <returns>Фрейм.</returns>
        internal Frame GetReadStoredReadingsFrame()
        {
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Commands.ReadStoredReadings(CryptoEngine, AesKey, GetAddress(), GetAcc()),
                true);
        }

        /// <summary>
        /// Получение фрейма команды чтения сохранённых событий.
        /// </summary>
        /// <param name="events">Флаг, определяющий события, которые следует считать.</param>
        /// <returns>Фрейм.</returns>
        internal Frame GetReadStoredEventsFrame(ReadEventsFlags events)
        {
            // The events argument goes to the command unchanged. OnDecode handles
            // Answers.ReadStoredEvents under code A2 and copies only the flagged events.
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Commands.ReadStoredEvents(CryptoEngine, AesKey, GetAddress(), GetAcc(), events),
                true);
        }

        /// <summary>
        /// Получение фрейма команды чтения параметров диагностики.
        /// </summary>
        /// <returns>Фрейм.</returns>
        internal Frame GetReadDiagnosticParametersFrame()
        {
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Commands.ReadDiagnosticParameters(CryptoEngine, AesKey, GetAddress(), GetAcc()),
                true);
        }

        /// <summary>
        /// Получение фрейма команды запись события.
        /// </summary>
        /// <param name="eventSettings">Настройки сбросаов.</param>
        /// <returns>Фрейм.</returns>
        internal Frame GetResetEventsFrame(IList<ResetEventEntry> eventSettings)
        {
            // The reset list is passed to ResetEvents as is, under the 0x73 write header.
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73),
                new ResetEvents(CryptoEngine, AesKey, GetAddress(), GetAcc(), eventSettings),
                true);
        }

        /// <summary>
        /// Получение фрейма команды записи конфигурации.
        /// </summary>
        /// <param name="isShiftOfSummerTime">Нужно применить переход на летнее/зимнее время?</param>
        /// <param name="resetSettings">Флаг определяющий дополнительно действия провидимые устройством при записи конфигурации.</param>
        /// <param name="fields">Список полей и значений конфигурации.</param>
        /// <returns>Фрейм.</returns>
        internal Frame GetWriteConfigurationFrame(bool isShiftOfSummerTime, ResetSettings resetSettings, IList<FieldBase> fields)
        {
            // Starts from a new write command and fills in only the fields supplied. GetAcc() and
            // GetAddress() are evaluated once here for the whole frame.
            var entry = new WriteConfiguration(CryptoEngine, AesKey, GetAddress(), GetAcc());
            entry.IsShiftOfSummerTime = isShiftOfSummerTime;
            entry.ResetSettings = resetSettings;

            // Each field's Number picks its target in the command. Numbers without a case are
            // ignored; FieldsNumbers.DeviceDateTime is one of them, even though A3 answers set a
            // register under that number.
            foreach (var field in fields)
            {
                // Each case unboxes ValueObject to the exact type it names, such as uint, byte,
                // ushort, short or one of the field enums. A boxed value of another numeric type
                // throws InvalidCastException: a boxed int 5 for MinimumFlowThreshold fails, while
                // (ushort)5 works.
                switch ((FieldsNumbers)field.Number)
                {
                    case FieldsNumbers.NumberOfPulses:
                        entry.Volume.NumberOfPulses.Encode((uint)field.ValueObject);
                        break;

                    case FieldsNumbers.VPerRev:
                        entry.Volume.VPerRev.Encode((VPerRevValues)field.ValueObject);
                        break;

                    // Serial number, reading period and clock correction each go into a
                    // single-member group, so their flags are raised right here as the value is
                    // encoded and are not checked again after the loop.
                    case FieldsNumbers.SerialNumber:
                        entry.SerialNumberFlag = true;
                        entry.SerialNumber.Encode((uint)field.ValueObject);
                        break;

                    case FieldsNumbers.ReadingPeriod:
                        entry.ReadingsPeriodFlag = true;
                        entry.ReadingsPeriod.Encode((ReadingsPeriod)field.ValueObject);
                        break;

                    case FieldsNumbers.ReadingMonth:
                        entry.ReadingDateTime.Month.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.ReadingDayOfMonth:
                        entry.ReadingDateTime.DayOfMonth.Encode((DayOfMonth)field.ValueObject);
                        break;

                    case FieldsNumbers.ReadingDayOfWeek:
                        entry.ReadingDateTime.DayOfWeek.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.ReadingHour:
                        entry.ReadingDateTime.Hour.Encode((Hour)field.ValueObject);
                        break;

                    case FieldsNumbers.AutoResetVolume:
                        entry.AutoResetEventsPeriods.Volume.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.AutoResetMaxMinFlow:
                        entry.AutoResetEventsPeriods.MaximumMinimumFlow.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.AutoResetReverseFlow:
                        entry.AutoResetEventsPeriods.ReverseFlow.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.AutoResetMeasurementWithoutChange:
                        entry.AutoResetEventsPeriods.MeasurementWithoutChange.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.AutoResetLeakage:
                        entry.AutoResetEventsPeriods.Leakage.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.AutoResetDeviceRemoved:
                        entry.AutoResetEventsPeriods.DeviceRemoved.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.MinimumFlowThresholdDuration:
                        entry.MinimumFlowThreshold.Duration.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.MinimumFlowThreshold:
                        entry.MinimumFlowThreshold.Threshold.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.MaximumFlowThresholdDuration:
                        entry.MaximumFlowThreshold.Duration.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.MaximumFlowThreshold:
                        entry.MaximumFlowThreshold.Threshold.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.ReverseVolumeThreshold:
                        entry.ReverseVolumeThreshold.VolumeThreshold.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.ReverseFlowThreshold:
                        entry.ReverseVolumeThreshold.FlowThreshold.Encode((ushort)field.ValueObject);
                        break;

                    // If only VolumeDuringTheDay is supplied, the flag raised here turns false
                    // after the loop, because VolumeDuringPeriod and Period then have null Data.
                    case FieldsNumbers.VolumeDuringTheDayThreshold:
                        entry.MeasurementWithoutChangeThresholdFlag = true;
                        entry.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.VolumeDuringPeriodThreshold:
                        entry.MeasurementWithoutChangeThresholdFlag = true;
                        entry.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.MeasurementWithoutChangePeriodThreshold:
                        entry.MeasurementWithoutChangeThresholdFlag = true;
                        entry.MeasurementWithoutChangeThreshold.Period.Encode((ushort)field.ValueObject);
                        break;

                    // Works the same way for leakage: the flag raised by either member is
                    // recomputed after the loop from both Duration and Threshold.
                    case FieldsNumbers.LeakageThresholdDuration:
                        entry.LeakageThresholdFlag = true;
                        entry.LeakageThreshold.Duration.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.LeakageThreshold:
                        entry.LeakageThresholdFlag = true;
                        entry.LeakageThreshold.Threshold.Encode((ushort)field.ValueObject);
                        break;

                    case FieldsNumbers.BatteryThreshold:
                        entry.BatteryThreshold.Encode((byte)field.ValueObject);
                        break;

                    case FieldsNumbers.TimeZone:
                        entry.TimeZone.Encode((short)field.ValueObject);
                        break;

                    // ValueObject must be a boxed DeviceDateTimeCorrection here. Nothing after the
                    // loop revisits DeviceDateTimeFlag.
                    case FieldsNumbers.DeviceDateTimeCorrection:
                        entry.DeviceDateTimeFlag = true;
                        entry.DeviceDateTimeCorrection.Encode((DeviceDateTimeCorrection)field.ValueObject);
                        break;
                }
            }

            // These checks run after the loop because each one needs every member of its group:
            // pulse count with pulse weight, all four reading date parts, all six auto-reset
            // periods, and both parts of each threshold. A group supplied only in part keeps its
            // flag clear, and the flags the loop set for it are cleared again.
            if (entry.Volume.NumberOfPulses.Data != null && entry.Volume.VPerRev.Data != null)
                entry.VPerRevAndNumberOfPulsesFlag = true;

            // Supplying month, day of month and hour without day of week leaves
            // ReadingsDateTimeFlag false, even though Encode has already been called on those
            // three members.
            if (entry.ReadingDateTime.Month.Data != null && entry.ReadingDateTime.DayOfMonth.Data != null && entry.ReadingDateTime.DayOfWeek.Data != null && entry.ReadingDateTime.Hour.Data != null)
                entry.ReadingsDateTimeFlag = true;

            // All six auto-reset periods are required. The nested parentheses do not change the
            // logic, which is a plain AND of six null checks.
            if (entry.AutoResetEventsPeriods.Volume.Data != null && (entry.AutoResetEventsPeriods.MaximumMinimumFlow.Data != null && (entry.AutoResetEventsPeriods.ReverseFlow.Data != null && ((entry.AutoResetEventsPeriods.MeasurementWithoutChange.Data != null && entry.AutoResetEventsPeriods.Leakage.Data != null) && entry.AutoResetEventsPeriods.DeviceRemoved.Data != null))))
                entry.AutoResetEventsPeriodsFlag = true;

            // Time zone and battery threshold are single values, so any supplied value raises the
            // flag.
            if (entry.TimeZone.Data != null)
                entry.TimeZoneFlag = true;

            if (entry.BatteryThreshold.Data != null)
                entry.BatteryThresholdFlag = true;

            // Each flow threshold needs both its duration and its level. For example, a
            // MinimumFlowThreshold value without MinimumFlowThresholdDuration leaves
            // MinimumFlowThresholdFlag false.
            if (entry.MinimumFlowThreshold.Duration.Data != null && entry.MinimumFlowThreshold.Threshold.Data != null)
                entry.MinimumFlowThresholdFlag = true;

            if (entry.MaximumFlowThreshold.Duration.Data != null && entry.MaximumFlowThreshold.Threshold.Data != null)
                entry.MaximumFlowThresholdFlag = true;

            // The reverse-volume group likewise needs both VolumeThreshold and FlowThreshold.
            if (entry.ReverseVolumeThreshold.VolumeThreshold.Data != null && entry.ReverseVolumeThreshold.FlowThreshold.Data != null)
                entry.ReverseVolumeThresholdFlag = true;

            // The if statements above can only raise a flag. This plain assignment can also lower
            // one, so the result depends only on the three members' Data.
            entry.MeasurementWithoutChangeThresholdFlag = entry.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data != null && entry.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data != null && entry.MeasurementWithoutChangeThreshold.Period.Data != null;

            entry.LeakageThresholdFlag = entry.LeakageThreshold.Duration.Data != null && entry.LeakageThreshold.Threshold.Data != null;

            // The same entry carries both the encoded values and the flags, and it goes out under
            // the 0x73 write header.
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73),
                entry,
                true);
        }

        /// <summary>
        /// Получение фрейма команды записи AES ключа.
        /// </summary>
        /// <param name="aesKey">AES ключ.</param>
        /// <param name="verificationCode">Код верификации работы режима шифрования.</param>
        /// <returns>Фрейм.</returns>
        internal Frame GetSetAesKeyFrame(byte[] aesKey, byte[] verificationCode)
        {
            // The command receives both the current AesKey and the new aesKey with its
            // verification code. This method does not replace the device's AesKey, so frames built
            // afterwards still use the current key unless it is changed elsewhere.
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73),
                new SetAesKey(CryptoEngine, AesKey, verificationCode, GetAddress(), GetAcc(), aesKey),
                true);
        }

        /// <summary>
        /// Получение фрейма команды выхода из заводского режима.
        /// </summary>
        internal Frame GetEndFacModeFrame()
        {
            // Uses C field 0x40 and a command built only from the address and GetAcc(), with no
            // crypto engine or key.
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x40),
                new EndFacMode(GetAddress(), GetAcc()),
                true);
        }

        /// <summary>
        /// Получение фрейма команды включения/выключения режима хранения.
        /// </summary>
        /// <param name="command">Команда.</param>
        /// <param name="minutes">Кол-во минут, в течении которых устройство не будет просыпаться.</param>
        /// <returns>Фрейм.</returns>
        internal Frame GetTurnOnOffStorageSleepModeFrame(TurnOnStorageModeCommandsCodes command, byte minutes)
        {
            // Minutes is a byte, so the span the command carries is limited to 0–255 minutes.
            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73),
                new TurnOnOffStorageSleepMode(CryptoEngine, AesKey, GetAddress(), GetAcc(), command, minutes),
                true);
        }

        /// <summary>
        /// Every outgoing header shares the device's A field, Hw 7, Sw 20 and manufacturer code
        /// "APA". Only the C field differs from command to command.
        /// </summary>
        private Header GetWmbusFrameHeader(byte cField)
        {
            return new Header(cField, AField, Hw, Sw, ManufacturerCode, true);
        }

        /// <summary>
        /// Rebuilt on each call from the decoded A field. Address takes Sw before Hw, the reverse
        /// of the Header argument order.
        /// </summary>
        private Address GetAddress()
        {
            return new Address(DecodeAField(AField), ManufacturerCode, Sw, Hw);
        }

        /// <summary>
        /// Uses the 0x43 header. Unlike the other builders, it calls Encode on the command before
        /// wrapping it in the frame.
        /// </summary>
        internal Frame GetTurnOnFirmwareUpdateModeFrame()
        {
            var entry = new TurnOnFirmwareUpdateMode(CryptoEngine, AesKey, GetAddress(), GetAcc());
            entry.Encode();

            return new Communication.Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                entry,
                true);
        }

        /// <summary>
        /// Fills a fixed 36-byte buffer by hand instead of going through Frame and a command
        /// object. It uses the serialNumber argument, not this device's A field, and neither the
        /// crypto engine nor the key.
        /// </summary>
        public byte[] GetNa1BootloaderFrame(uint serialNumber, byte ver, byte dev)
        {
            var encodedData = new byte[36];
            encodedData[0] = 0x23; //35
            encodedData[1] = 0x43;
            encodedData[2] = 0x01;
            encodedData[3] = 0x06;

            // Writes the uint 1 into the four bytes at offsets 4–7. The true argument is passed
            // straight through to BitConverterExtension.
            BitConverterExtension.GetBytes(1u, true,encodedData, 4);

            encodedData[8] = 0x01;
            encodedData[9] = 0x31;
            encodedData[10] = 0xB7;
            encodedData[11] = 0x00;

            // The serial number is converted once into four bytes. They are copied to offsets
            // 12–15 and again to 24–27.
            var bytes = Bcd.GetBytes(serialNumber, true, 4);
            encodedData[12] = bytes[0];
            encodedData[13] = bytes[1];
            encodedData[14] = bytes[2];
            encodedData[15] = bytes[3];
           
            encodedData[16] = 0x01;
            encodedData[17] = 0x06;
            // The ver and dev arguments land at offsets 18 and 19 as given, with no range check
            // beyond their byte type.
            encodedData[18] = ver;
            encodedData[19] = dev;
            // The writes to offsets 22–27 come after this Fill call, so they replace whatever Fill
            // put at those positions.
            encodedData.Fill(20, 16, 0x2F);

          
            encodedData[22] = 0x01;
            encodedData[23] = 0x06;
            encodedData[24] = bytes[0];
            encodedData[25] = bytes[1];
            encodedData[26] = bytes[2];
            encodedData[27] = bytes[3];

            // A new array is returned on each call, so the caller may change it freely.
            return encodedData;
        }

        #endregion
    }
}
