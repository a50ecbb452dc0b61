/*
 * Models a water meter that speaks wM-Bus with a manufacturer-specific application layer, and
 * translates both ways between its frames and a register collection. On the receive side, Decode
 * re-wraps generic frames as APT frames before passing them to the base decoder. OnDecode takes a
 * decoded answer, switches on its CI field and copies the answer's fields and events into
 * Registers. GetParameterMeterFabricalNumber and GetDeviceDateTime later read values back from
 * those registers. On the send side, each Get...Frame method pairs a command with a header from
 * GetWmbusFrameHeader and an address from GetAddress, which both use AField, Hw, Sw and
 * ManufacturerCode, while GetCommand rebuilds a command from raw bytes.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1
{
    using System;
    using System.Collections.Generic;
    using Prototypes;
    using Communication.Reads;
    using AT.Models.Devices;
    using AT.Models.Devices.Models;
    using Events;
    using Protocols.Wmbus;
    using Protocols.Wmbus.Data;
    using Protocols.APT_WMBUS_NA_1;
    using Protocols.APT_WMBUS_NA_1.Commands;
    using Protocols.APT_WMBUS_NA_1.Commands.Bases;
    using Protocols.APT_WMBUS_NA_1.Data;
    using Protocols.APT_WMBUS_NA_1.Fields;
    using Protocols.APT_WMBUS_NA_1.Answers;
    using Protocols.APT_WMBUS_NA_1.Answers.Bases;
    using Registers;
    using Events = AT.Models.Events;
    using Parameters = AT.Models.Parameters;

    /// <summary>
    /// А-POT_WMBUS-NA-1 device.
    /// </summary>
    /// <seealso cref="Device{T}"/>
    public class Device : Device<RegistersCollection>
    {
        /// <summary>
        /// Gets the minimum radio number.
        /// </summary>
        /// <value>The minimum radio number.</value>
        public override uint MinRadioNumber
        {
            // With MaxRadioNumber this gives the accepted radio number range 0 through 99999999
            // inclusive.
            get { return default(uint); }
        }

        /// <summary>
        /// Gets the maximum radio number.
        /// </summary>
        /// <value>The maximum radio number.</value>
        public override uint MaxRadioNumber { get { return 99999999; } }

        /// <summary>
        /// Collection of supported software ids.
        /// </summary>
        /// <value>The software ids.</value>
        public override IEnumerable<byte> SupportedSw { get; } = new byte[] { 0x14 };

        /// <summary>
        /// The manufacturer code.
        /// </summary>
        /// <value>The manufacturer code.</value>
        /// <returns>The manufacturer code.</returns>
        public override string ManufacturerCode
        {
            // The same code goes into every frame header built by GetWmbusFrameHeader and every
            // address built by GetAddress below.
            get { return "APA"; }
        }

        /// <summary>
        /// Type of the meter.
        /// </summary>
        /// <value>The type of the meter.</value>
        public override MeterTypes MeterType
        {
            // The device reports itself as a water meter.
            get { return MeterTypes.Water; }
        }

        /// <summary>
        /// The encryption mode that this device uses.
        /// </summary>
        /// <value>The encryption mode.</value>
        public override EncryptionModes EncryptionMode { get; }

        /// <summary>
        /// This device's model.
        /// </summary>
        /// <value>The model.</value>
        public new AptWmbusNa1 Model { get { return (AptWmbusNa1)base.Model; } set { base.Model = value; } }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        public Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // The Model property stores into base.Model and casts back to AptWmbusNa1 when read,
            // so anything written to base.Model must be an AptWmbusNa1 or the getter throws
            // InvalidCastException; the constructor starts every instance as WP08.
            Model = AptWmbusNa1.WP08;
        }

        #region Device

        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <returns>The device type.</returns>
        public override Types Type { get { return Types.AptWmbusNa1; } }

        /// <summary>
        /// Gets the hardware ID if it is known.
        /// </summary>
        /// <returns>The hardware ID.</returns>
        public override byte Hw { get { return 0x07; } }

        /// <summary>
        /// Gets the software ID if it is known.
        /// </summary>
        /// <returns>The software ID.</returns>
        public override byte Sw { get { return 0x14; } }

        #region Registers

        /// <summary>
        /// Gets a new collection of the device registers.
        /// </summary>
        /// <returns>A collection of device registers.</returns>
        protected override RegistersCollection GetRegisters()
        {
            // Each call hands out a brand-new, empty collection rather than reusing the one
            // already held in Registers.
            return new RegistersCollection();
        }

        /// <summary>
        /// Called after a frame has been successfully decoded.
        /// </summary>
        /// <param name="frame">The decoded frame.</param>
        protected override void OnDecode(Protocols.Wmbus.Frame frame)
        {
            // Only manufacturer-specific application data is handled here; a null frame, null
            // application data or any other kind of application data leaves the registers
            // untouched.
            var apt = frame?.ApplicationData as ManufacturerSpecificAppDataBase;
            if (apt == null)
                return;

            // The CI field picks which answer type the data holds and therefore which branch runs;
            // a code with no case below matches nothing and sets no register.
            var ci = (CiFieldCodes)apt.CiField;

            // One local per answer type; each is assigned and used only inside its own case of the
            // switch.
            FrameT1Base t1Base;
            Protocols.APT_WMBUS_NA_1.Answers.ReadStoredReadings r5;
            Protocols.APT_WMBUS_NA_1.Answers.ReadStoredEvents r2;
            Protocols.APT_WMBUS_NA_1.Answers.ReadConfiguration r3;
            Protocols.APT_WMBUS_NA_1.Answers.ReadDiagnosticParameters r4;
            FrameT1Af rAf;

            switch (ci)
            {
                // A0 and A1 share one handler because both arrive as FrameT1Base, carrying current
                // totals, one stored reading and the stored and current event sets.
                case CiFieldCodes.A0:
                case CiFieldCodes.A1:
                    t1Base = apt as FrameT1Base;

                    Registers.SetRegister(t1Base.VPerRev);
                    Registers.SetRegister(t1Base.NumberOfPulses);
                    Registers.SetRegister(t1Base.DeviceDateTime);

                    // Slot 0 of the stored readings may still be empty before the first A0/A1
                    // frame, so an entry is created there before its fields are written.
                    if (Registers.StoredReadNumbersOfPulses[0] == null)
                        Registers.StoredReadNumbersOfPulses[0] = new ReadingEntry();

                    Registers.StoredReadNumbersOfPulses[0].NumberOfPulses.Decode(t1Base.StoredReadNumberOfPulses.Data);
                    Registers.StoredReadNumbersOfPulses[0].DateTime = t1Base.StoredReadDateTime;
                    // Converts the stored pulse count to a volume in decimal arithmetic, so the
                    // fraction survives: for example 2500 pulses with a multiplier of 10 give 2500
                    // * 10 / 1000 = 25, and 1234 pulses with a multiplier of 1 give 1.234.
                    Registers.StoredReadNumbersOfPulses[0].Volume = (decimal)t1Base.StoredReadNumberOfPulses.Value*
                                                                    t1Base.VPerRev.Multiplier/
                                                                    1000;

                    // Every stored event is recorded together with its current counterpart when
                    // CurrentEvents has the same key; when it does not, null goes in for the
                    // current value, so an event that was stored but is no longer active is still
                    // recorded.
                    foreach (var storedEvent in t1Base.StoredEvents)
                        Registers.SetEventFlags(storedEvent.Key,
                            t1Base.CurrentEvents.ContainsKey(storedEvent.Key)
                                ? t1Base.CurrentEvents[storedEvent.Key]
                                : null, storedEvent.Value);

                    break;

                case CiFieldCodes.A5:
                    // The stored-readings answer refreshes the pulse weight, clock, reading period
                    // and the four parts of the reading schedule, then replaces the stored reading
                    // entries.
                    r5 = apt as Protocols.APT_WMBUS_NA_1.Answers.ReadStoredReadings;

                    Registers.SetRegister(r5.VPerRev);
                    Registers.SetRegister(r5.DeviceDateTime);
                    Registers.SetRegister(r5.ReadingsPeriod);
                    Registers.SetRegister(r5.ReadingDateTime.Month);
                    Registers.SetRegister(r5.ReadingDateTime.DayOfMonth);
                    Registers.SetRegister(r5.ReadingDateTime.DayOfWeek);
                    Registers.SetRegister(r5.ReadingDateTime.Hour);

                    // Entry i of the answer goes into slot i of StoredReadNumbersOfPulses and
                    // replaces whatever entry was there, including the one the A0/A1 branch fills
                    // at slot 0. Slots past the answer's length keep their old entries.
                    for (var i = 0; i < r5.ReadingPulseWeights.Length; i++)
                        Registers.StoredReadNumbersOfPulses[i] = r5.ReadingPulseWeights[i];

                    break;

                case CiFieldCodes.A2:
                    // The answer's VPerRev is written by number into a register that is created if
                    // missing. After that, only the events whose flags the answer lists are
                    // stored, each from its own field of the answer.
                    r2 = apt as Protocols.APT_WMBUS_NA_1.Answers.ReadStoredEvents;

                    ((VPerRev)(object)Registers.GetOrCreateRegister(r2.VPerRev.Number)).Encode(r2.VPerRev.Value);

                    foreach (var flag in r2.ReadEventsFlags)
                    {
                        // A flag with no case here is skipped silently, so a new flag value needs
                        // its own case before its event reaches the registers.
                        switch (flag)
                        {
                            case ReadEventsFlags.MinimumFlow:
                                Registers.SetEvent(r2.MinimumFlow);
                                break;
                            case ReadEventsFlags.MaximumFlow:
                                Registers.SetEvent(r2.MaximumFlow);
                                break;
                            case ReadEventsFlags.ReverseFlow:
                                Registers.SetEvent(r2.ReverseFlow);
                                break;
                            case ReadEventsFlags.MeasurementWithoutChange:
                                Registers.SetEvent(r2.MeasurementWithoutChange);
                                break;
                            case ReadEventsFlags.Leakage:
                                Registers.SetEvent(r2.WaterLeakage);
                                break;
                            case ReadEventsFlags.DeviceRemoved:
                                Registers.SetEvent(r2.DeviceRemoved);
                                break;
                            case ReadEventsFlags.MagneticField:
                                Registers.SetEvent(r2.MagneticField);
                                break;
                            case ReadEventsFlags.LowBatteryVoltage:
                                Registers.SetEvent(r2.LowBatteryVoltage);
                                break;
                            case ReadEventsFlags.BatteryPowerOverflow:
                                Registers.SetEvent(r2.BatteryPowerOverflow);
                                break;
                            case ReadEventsFlags.IncorrectTemperature:
                                Registers.SetEvent(r2.IncorrectWorkTimeTemperature);
                                break;
                            case ReadEventsFlags.DeviceAccessError:
                                Registers.SetEvent(r2.DeviceAccessError);
                                break;
                        }
                    }
                    break;

                case CiFieldCodes.A3:
                    // The configuration answer mirrors the device's whole setup into registers,
                    // grouped as identity and clock, volume, reading schedule, auto-reset periods,
                    // thresholds and time zone. It is the only branch that passes a serial number
                    // to the registers.
                    r3 = apt as Protocols.APT_WMBUS_NA_1.Answers.ReadConfiguration;

                    Registers.SetRegister(r3.SerialNumber);
                    Registers.SetRegister(r3.DeviceDateTime);
                    Registers.SetRegister(r3.Volume.VPerRev);
                    Registers.SetRegister(r3.Volume.NumberOfPulses);
                    Registers.SetRegister(r3.ReadingsPeriod);
                    Registers.SetRegister(r3.ReadingDateTime.Month);
                    Registers.SetRegister(r3.ReadingDateTime.DayOfMonth);
                    Registers.SetRegister(r3.ReadingDateTime.DayOfWeek);
                    Registers.SetRegister(r3.ReadingDateTime.Hour);

                    Registers.SetRegister(r3.AutoResetEventsPeriods.Volume);
                    Registers.SetRegister(r3.AutoResetEventsPeriods.MaximumMinimumFlow);
                    Registers.SetRegister(r3.AutoResetEventsPeriods.ReverseFlow);
                    Registers.SetRegister(r3.AutoResetEventsPeriods.MeasurementWithoutChange);
                    Registers.SetRegister(r3.AutoResetEventsPeriods.Leakage);
                    Registers.SetRegister(r3.AutoResetEventsPeriods.DeviceRemoved);

                    Registers.SetRegister(r3.MinimumFlowThreshold.Duration);
                    Registers.SetRegister(r3.MinimumFlowThreshold.Threshold);
                    Registers.SetRegister(r3.MaximumFlowThreshold.Duration);
                    Registers.SetRegister(r3.MaximumFlowThreshold.Threshold);
                    Registers.SetRegister(r3.ReverseVolumeThreshold.VolumeThreshold);
                    Registers.SetRegister(r3.ReverseVolumeThreshold.FlowThreshold);

                    Registers.SetRegister(r3.MeasurementWithoutChangeThreshold.VolumeDuringTheDay);
                    Registers.SetRegister(r3.MeasurementWithoutChangeThreshold.VolumeDuringPeriod);
                    Registers.SetRegister(r3.MeasurementWithoutChangeThreshold.Period);
                    Registers.SetRegister(r3.LeakageThreshold.Duration);
                    Registers.SetRegister(r3.LeakageThreshold.Threshold);
                    Registers.SetRegister(r3.BatteryThreshold);

                    // The time zone is stored last. GetWriteConfigurationFrame can send it back
                    // with the other fields through FieldsNumbers.TimeZone.
                    Registers.SetRegister(r3.TimeZone);

                    break;

                case CiFieldCodes.A4:
                    // Unlike the A2 branch, the diagnostic answer sets its three events
                    // unconditionally, without checking any flag list.
                    r4 = apt as Protocols.APT_WMBUS_NA_1.Answers.ReadDiagnosticParameters;

                    Registers.SetRegister(r4.VPerRev);
                    Registers.SetRegister(r4.Volume);
                    Registers.SetRegister(r4.NumberOfReversePulses);
                    Registers.SetRegister(r4.Flow);
                    Registers.SetRegister(r4.BatteryVoltage);
                    Registers.SetRegister(r4.BatteryEnergy);
                    Registers.SetRegister(r4.BatteryState);

                    Registers.SetRegister(r4.Temperature);

                    // Six work-time counters, each read from its own field of the diagnostic
                    // answer.
                    Registers.SetRegister(r4.WorkTime_15_10);
                    Registers.SetRegister(r4.WorkTime_10_15);
                    Registers.SetRegister(r4.WorkTime_15_25);
                    Registers.SetRegister(r4.WorkTime_25_30);
                    Registers.SetRegister(r4.WorkTime_30_60);
                    Registers.SetRegister(r4.WorkTimeOutOfRange_15_60);

                    // Current, minimum, maximum and threshold levels for each of three signals,
                    // twelve registers in all.
                    Registers.SetRegister(r4.Signal1Level);
                    Registers.SetRegister(r4.Signal2Level);
                    Registers.SetRegister(r4.Signal3Level);
                    Registers.SetRegister(r4.Signal1MinLevel);
                    Registers.SetRegister(r4.Signal2MinLevel);
                    Registers.SetRegister(r4.Signal3MinLevel);
                    Registers.SetRegister(r4.Signal1MaxLevel);
                    Registers.SetRegister(r4.Signal2MaxLevel);
                    Registers.SetRegister(r4.Signal3MaxLevel);
                    Registers.SetRegister(r4.Signal1ThresholdLevel);
                    Registers.SetRegister(r4.Signal2ThresholdLevel);
                    Registers.SetRegister(r4.Signal3ThresholdLevel);

                    Registers.SetRegister(r4.CurrentTipPosition);
                    Registers.SetRegister(r4.PreviousTipPosition);
                    Registers.SetRegister(r4.TotalTransmisionsCount);
                    Registers.SetRegister(r4.TotalSentFrames);
                    Registers.SetRegister(r4.NumberOfCredits);
                    Registers.SetRegister(r4.NumberOfListeningCredits);

                    Registers.SetRegister(r4.FirmwareVersion);
                    Registers.SetRegister(r4.HardwareVersion);
                    Registers.SetRegister(r4.BootloaderVersion);

                    // ProcessorReset, ProgramError and TipError come only from the diagnostic
                    // answer among the branches shown.
                    Registers.SetEvent(r4.ProcessorReset);
                    Registers.SetEvent(r4.ProgramError);
                    Registers.SetEvent(r4.TipError);
                    break;

                case CiFieldCodes.Af:
                    // The Af answer carries resonant-system signal levels, device temperature and
                    // the RSSI and AFC levels, all stored as plain registers with no events.
                    rAf = apt as FrameT1Af;

                    Registers.SetRegister(rAf.TheLevelOfTheSignalSystemResonant1);
                    Registers.SetRegister(rAf.TheLevelOfTheSignalSystemResonant2);
                    Registers.SetRegister(rAf.TheLevelOfTheSignalSystemResonant3);
                    Registers.SetRegister(rAf.TheMinimumLevelOfTheSignalSystemResonant1);
                    Registers.SetRegister(rAf.TheMinimumLevelOfTheSignalSystemResonant2);
                    Registers.SetRegister(rAf.TheMinimumLevelOfTheSignalSystemResonant3);
                    Registers.SetRegister(rAf.TheMaximumLevelOfTheSignalSystemResonant1);
                    Registers.SetRegister(rAf.TheMaximumLevelOfTheSignalSystemResonant2);
                    Registers.SetRegister(rAf.TheMaximumLevelOfTheSignalSystemResonant3);
                    Registers.SetRegister(rAf.DeviceTemperature);
                    Registers.SetRegister(rAf.TheLevelOfRssi);
                    Registers.SetRegister(rAf.TheLevelOfAfc);
                    break;
            }
        }

        #endregion

        #region Decoding

        /// <summary>
        /// Decodes the specified frame.
        /// </summary>
        /// <param name="frame">The frame to decode.</param>
        public override void Decode(Protocols.Wmbus.Frame frame)
        {
            // A frame not yet of the APT type is rebuilt from its raw EncodedData with this
            // device's crypto engine and AES key, and keeps its original CRC setting. This lets
            // the base decoder read its manufacturer-specific application data. APT frames and
            // frames without encoded data, including a null frame, are passed on unchanged.
            if (!(frame is Protocols.APT_WMBUS_NA_1.Frame) && frame?.EncodedData != null)
                frame = new Protocols.APT_WMBUS_NA_1.Frame(frame.EncodedData, CryptoEngine, AesKey, frame.HasCrc);

            base.Decode(frame);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this register type has signs of being rotary.
        /// </summary>
        /// <value>A value indicating whether this register type has signs of being rotary</value>
        public override bool IsRotaryRegister { get; }

        /// <summary>
        /// Gets the configuration security type.
        /// </summary>
        /// <value>The configuration security type.</value>
        public override TypeOfConfigurationSecurity ConfigurationSecurity { get; }

        /// <summary>
        /// A collection of register numbers available for alarming.
        /// </summary>
        /// <value>The available registers for alarming.</value>
        public override ICollection<byte> AvailableRegistersToAlarms { get; }

        #endregion

        #region Event explorer

        /// <summary>
        /// Called when the event explorer looks for the supported events.
        /// </summary>
        /// <returns>IEnumerable&lt;EventTypes&gt;.</returns>
        protected override IEnumerable<Events.Types> OnGetAvailableEvents()
        {
            // Thirteen event types are offered to the event explorer, and a new array is built on
            // each call.
            return new[]
                {
                Events.Types.WaterLeakage,
                Events.Types.MagneticField,
                Events.Types.LowBatteryVoltage,
                Events.Types.BatteryPowerOverflow,
                Events.Types.IncorrectWorkTimeTemperature,
                Events.Types.DeviceAccessError,
                Events.Types.ImpactOnPiezoSensor,
                Events.Types.MinFlow,
                Events.Types.MaxFlow,
                Events.Types.ReverseFlow,
                Events.Types.MeasurementWithoutChange,
                Events.Types.DeviceRemoved,
                Events.Types.TipError,
            };
        }

        /// <summary>
        /// Called when the event explorer requires details for each event.
        /// </summary>
        /// <param name="readDate">The date of reading, e.g. the event export date. If the reading concerns a contemporary event and not past dated, please use <see cref="M:System.DateTime.Now" />.</param>
        /// <param name="collection">The event details collection.</param>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
        }

        #endregion

        #region Explorer

        /// <summary>
        /// Called when the explorer checks for received logged reads.
        /// </summary>
        /// <returns><c>true</c> if logged readings was received; otherwise, <c>false</c>.</returns>
        protected override bool AreLoggedReadsReceived()
        {
            // Reports unconditionally that no logged reads have arrived.
            return false;
        }

        /// <summary>
        /// Gets this <see cref="Device" />'s instant read.
        /// </summary>
        /// <param name="readDate">The reading date; commonly, <see cref="DateTime.Now" />.</param>
        /// <returns>The read data.</returns>
        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            // Returns null for the instant read.
            return null;
        }

        /// <summary>
        /// Gets the logged reads.
        /// </summary>
        /// <param name="readDate">The reading date; commonly, <see cref="DateTime.Now" />.</param>
        /// <param name="isSureReading"><c>true</c> if this is certain reading action, e.g. the consumer chose to
        /// read the logs from the terminal's explorer; default is <c>false</c>, e.g. the request for a certain
        /// read may be false (an accidental movement over the terminal,
        /// some news around the building, your shoelaces are accidentally tied together and so on). For example,
        /// if your device does not access its registers when reading logs, this may be set to <c>false</c>to save
        /// its batteries.</param>
        /// <returns>The logs.</returns>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            // Returns an empty array, not null, so callers can enumerate the result without a null
            // check.
            return new ReadData[0];
        }

        #endregion
        
        /// <summary>
        /// Builds the parameter "Meter fabrical number" that is mandatory.
        /// </summary>
        /// <returns>The builded parameter.</returns>
        protected override Parameters.Alphanumeric GetParameterMeterFabricalNumber()
        {
            // Reads the serial number register, which the A3 configuration branch of OnDecode
            // fills, and turns its value into text for the terminal serial number parameter.
            var register = Registers.GetReadRegister((byte)FieldsNumbers.SerialNumber);
            return new Parameters.Alphanumeric(Parameters.Types.TerminalSerialNumber, register.ValueObject.ToString(), "1");
        }

        /// <summary>
        /// Gets the device date time.
        /// </summary>
        /// <returns>The device date time.</returns>
        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            var dtr = Registers.GetReadRegister((byte)FieldsNumbers.DeviceDateTime);
            // A register that has not been read yields a null date instead of its stored value.
            // The second argument to DeviceDateAndTime is always null here.
            return new DeviceDateAndTime((DateTime?)(dtr.IsRead ? dtr.ValueObject : null), null);
        }

        /// <summary>
        /// Decodes the command from the specified array of bytes.
        /// </summary>
        /// <param name="encodedData"></param>
        public CommandBase GetCommand(byte[] encodedData)
        {
            // A null array is treated as a caller error, while an empty array just means there is
            // no command and gives null.
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));

            if (encodedData.Length == 0)
                return null;

            CommandBase command;

            // The first byte alone picks the command type, for example an array starting 0xb3
            // becomes a WriteConfiguration. EndFacMode is the only one built without the crypto
            // engine and AES key.
            switch (encodedData[0])
            {
                case 0xb0:
                    command = new ReadCommandBase(CryptoEngine, AesKey);
                    break;
                case 0xb2:
                    command = new ResetEvents(CryptoEngine, AesKey);
                    break;
                case 0xb3:
                    command = new WriteConfiguration(CryptoEngine, AesKey);
                    break;
                case 0xb5:
                    command = new SetAesKey(CryptoEngine, AesKey);
                    break;
                case 0xb6:
                    command = new EndFacMode();
                    break;
                case 0xb4:
                    command = new TurnOnOffStorageSleepMode(CryptoEngine, AesKey);
                    break;
                default:
                    // Any unrecognised leading byte gives a null result without throwing.
                    command = null;
                    break;
            }

            // The chosen command decodes the whole array, leading byte included; with no match the
            // null-conditional skips decoding and null is returned.
            command?.Decode(encodedData);
            return command;
        }

        /// <summary>
        /// Gets the collection of available commands.
        /// </summary>
        public CommandBase[] GetCommands()
        {
            // Fresh instances of the same six command types GetCommand can produce, built with the
            // current crypto engine and AES key but with no address or payload set.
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
        /// Gets the read configuration frame.
        /// </summary>
        /// <returns>The read configuration frame.</returns>
        internal Protocols.Wmbus.Frame GetReadConfigurationFrame()
        {
            // Every read request below uses C-field 0x43 in its header and carries the device
            // address and GetAcc value, so the read frames differ only in the command they wrap.
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Protocols.APT_WMBUS_NA_1.Commands.ReadConfiguration(
                    CryptoEngine,
                    AesKey,
                    GetAddress(),
                    GetAcc()),
                true);
        }

        /// <summary>
        /// Gets the read stored readings frame.
        /// </summary>
        /// <returns>The read stored readings frame.</returns>
        internal Protocols.Wmbus.Frame GetReadStoredReadingsFrame()
        {
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Protocols.APT_WMBUS_NA_1.Commands.ReadStoredReadings(
                    CryptoEngine,
                    AesKey,
                    GetAddress(),
                    GetAcc()),
                true);
        }

        /// <summary>
        /// Gets the read stored events frame.
        /// </summary>
        /// <param name="events">The needed events.</param>
        /// <returns>The read stored events frame.</returns>
        internal Protocols.Wmbus.Frame GetReadStoredEventsFrame(ReadEventsFlags events)
        {
            // The requested event flags go into the command. The device's ReadStoredEvents answer
            // carries its own flag list, which the A2 branch of OnDecode uses to decide which
            // events to store.
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Protocols.APT_WMBUS_NA_1.Commands.ReadStoredEvents(
                    CryptoEngine,
                    AesKey,
                    GetAddress(),
                    GetAcc(),
                    events),
                true);
        }

        /// <summary>
        /// Gets the read diagnostic parameters frame.
        /// </summary>
        /// <returns>The read diagnostic parameters frame.</returns>
        internal Protocols.Wmbus.Frame GetReadDiagnosticParametersFrame()
        {
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43),
                new Protocols.APT_WMBUS_NA_1.Commands.ReadDiagnosticParameters(
                    CryptoEngine,
                    AesKey,
                    GetAddress(),
                    GetAcc()),
                true);
        }

        /// <summary>
        /// Gets the reset events frame.
        /// </summary>
        /// <param name="eventSettings">Settings for choosing events for resetting.</param>
        /// <returns>The reset events frame.</returns>
        internal Protocols.Wmbus.Frame GetResetEventsFrame(IList<ResetEventEntry> eventSettings)
        {
            // Write-type requests, such as reset events, configuration, AES key and storage mode,
            // use C-field 0x73 instead of the 0x43 used by reads.
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73),
                new ResetEvents(
                    CryptoEngine,
                    AesKey,
                    GetAddress(),
                    GetAcc(),
                    eventSettings),
                true);
        }

        /// <summary>
        /// Gets the write configuration frame.
        /// </summary>
        /// <param name="isShiftOfSummerTime">Flag to move forward the monthly reading on 1 hour if daylight saving time is active.</param>
        /// <param name="resetSettings">Settings for events resetting.</param>
        /// <param name="fields">Fields, that needs to be changed.</param>
        /// <returns>The write configuration frame.</returns>
        internal Protocols.Wmbus.Frame GetWriteConfigurationFrame(bool isShiftOfSummerTime, ResetSettings resetSettings, IList<FieldBase> fields)
        {
            // The command starts without any fields. Each field in the list is encoded into its
            // slot by field number, and the section flags set below decide which sections are
            // sent.
            var command = new WriteConfiguration(CryptoEngine, AesKey, GetAddress(), GetAcc());

            command.IsShiftOfSummerTime = isShiftOfSummerTime;
            command.ResetSettings = resetSettings;

            // The fields list must not be null, since foreach over null throws
            // NullReferenceException. Fields whose number has no case are ignored.
            foreach (var field in fields)
            {
                switch ((FieldsNumbers)field.Number)
                {
                    case FieldsNumbers.NumberOfPulses:
                        // Each ValueObject is unboxed to one exact type per field, so a value
                        // boxed as another type, such as an int for a ushort field, throws
                        // InvalidCastException.
                        command.Volume.NumberOfPulses.Encode((uint)field.ValueObject);
                        break;
                    case FieldsNumbers.VPerRev:
                        command.Volume.VPerRev.Encode((Protocols.APT_WMBUS_NA_1.Fields.Data.VPerRevValues)field.ValueObject);
                        break;
                    case FieldsNumbers.SerialNumber:
                        // Serial number, readings period and date-time correction are single-field
                        // sections, so their flags are raised as soon as the field is seen.
                        command.SerialNumberFlag = true;
                        command.SerialNumber.Encode((uint)field.ValueObject);
                        break;
                    case FieldsNumbers.ReadingPeriod:
                        command.ReadingsPeriodFlag = true;
                        command.ReadingsPeriod.Encode((Protocols.APT_WMBUS_NA_1.Fields.Data.ReadingsPeriod)field.ValueObject);
                        break;
                    case FieldsNumbers.ReadingMonth:
                        // Month, day of month, day of week and hour are encoded one at a time.
                        // ReadingsDateTimeFlag is raised after the loop only when all four have
                        // data.
                        command.ReadingDateTime.Month.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.ReadingDayOfMonth:
                        command.ReadingDateTime.DayOfMonth.Encode((DayOfMonth)field.ValueObject);
                        break;
                    case FieldsNumbers.ReadingDayOfWeek:
                        command.ReadingDateTime.DayOfWeek.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.ReadingHour:
                        command.ReadingDateTime.Hour.Encode((Hour)field.ValueObject);
                        break;
                    case FieldsNumbers.AutoResetVolume:
                        // The six auto-reset periods form one section, and
                        // AutoResetEventsPeriodsFlag is raised after the loop only when all six
                        // have been encoded.
                        command.AutoResetEventsPeriods.Volume.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.AutoResetMaxMinFlow:
                        command.AutoResetEventsPeriods.MaximumMinimumFlow.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.AutoResetReverseFlow:
                        command.AutoResetEventsPeriods.ReverseFlow.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.AutoResetMeasurementWithoutChange:
                        command.AutoResetEventsPeriods.MeasurementWithoutChange.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.AutoResetLeakage:
                        command.AutoResetEventsPeriods.Leakage.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.AutoResetDeviceRemoved:
                        command.AutoResetEventsPeriods.DeviceRemoved.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.MinimumFlowThresholdDuration:
                        // Flow and reverse-volume thresholds come in pairs, and each pair's flag
                        // is raised after the loop only when both halves have data.
                        command.MinimumFlowThreshold.Duration.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.MinimumFlowThreshold:
                        command.MinimumFlowThreshold.Threshold.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.MaximumFlowThresholdDuration:
                        command.MaximumFlowThreshold.Duration.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.MaximumFlowThreshold:
                        command.MaximumFlowThreshold.Threshold.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.ReverseVolumeThreshold:
                        command.ReverseVolumeThreshold.VolumeThreshold.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.ReverseFlowThreshold:
                        command.ReverseVolumeThreshold.FlowThreshold.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.VolumeDuringTheDayThreshold:
                        // These flags are set here as soon as one part arrives. The checks after
                        // the loop clear them again when other parts of the group are missing.
                        command.MeasurementWithoutChangeThresholdFlag = true;
                        command.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.VolumeDuringPeriodThreshold:
                        command.MeasurementWithoutChangeThresholdFlag = true;
                        command.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.MeasurementWithoutChangePeriodThreshold:
                        command.MeasurementWithoutChangeThresholdFlag = true;
                        command.MeasurementWithoutChangeThreshold.Period.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.LeakageThresholdDuration:
                        command.LeakageThresholdFlag = true;
                        command.LeakageThreshold.Duration.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.LeakageThreshold:
                        command.LeakageThresholdFlag = true;
                        command.LeakageThreshold.Threshold.Encode(
                            (ushort)field.ValueObject);
                        break;
                    case FieldsNumbers.BatteryThreshold:
                        // Battery threshold and time zone get their flags from the data checks
                        // after the loop, not here.
                        command.BatteryThreshold.Encode((byte)field.ValueObject);
                        break;
                    case FieldsNumbers.TimeZone:
                        command.TimeZone.Encode((short)field.ValueObject);
                        break;
                    case FieldsNumbers.DeviceDateTimeCorrection:
                        command.DeviceDateTimeFlag = true;
                        command.DeviceDateTimeCorrection.Encode((Protocols.APT_WMBUS_NA_1.Fields.Data.DeviceDateTimeCorrection)field.ValueObject);
                        break;
                }
            }

            // These checks only raise flags and never clear them. For example, a list with
            // NumberOfPulses but no VPerRev leaves VPerRevAndNumberOfPulsesFlag at whatever the
            // command started with.
            if (command.Volume.NumberOfPulses.Data != null && command.Volume.VPerRev.Data != null)
                command.VPerRevAndNumberOfPulsesFlag = true;

            if (command.ReadingDateTime.Month.Data != null
                && command.ReadingDateTime.DayOfMonth.Data != null
                && command.ReadingDateTime.DayOfWeek.Data != null
                && command.ReadingDateTime.Hour.Data != null)
                command.ReadingsDateTimeFlag = true;

            if (command.AutoResetEventsPeriods.Volume.Data != null
                && command.AutoResetEventsPeriods.MaximumMinimumFlow.Data != null
                && command.AutoResetEventsPeriods.ReverseFlow.Data != null
                && command.AutoResetEventsPeriods.MeasurementWithoutChange.Data != null
                && command.AutoResetEventsPeriods.Leakage.Data != null
                && command.AutoResetEventsPeriods.DeviceRemoved.Data != null)
                command.AutoResetEventsPeriodsFlag = true;

            if (command.TimeZone.Data != null)
                command.TimeZoneFlag = true;

            if (command.BatteryThreshold.Data != null)
                command.BatteryThresholdFlag = true;

            if (command.MinimumFlowThreshold.Duration.Data != null && command.MinimumFlowThreshold.Threshold.Data != null)
                command.MinimumFlowThresholdFlag = true;

            if (command.MaximumFlowThreshold.Duration.Data != null && command.MaximumFlowThreshold.Threshold.Data != null)
                command.MaximumFlowThresholdFlag = true;

            if (command.ReverseVolumeThreshold.VolumeThreshold.Data != null && command.ReverseVolumeThreshold.FlowThreshold.Data != null)
                command.ReverseVolumeThresholdFlag = true;

            // Here the flag is overwritten, not just raised. Given VolumeDuringTheDay and Period
            // without VolumeDuringPeriod, the loop set it true and this line turns it back to
            // false, so a partial group is never flagged.
            command.MeasurementWithoutChangeThresholdFlag =
                command.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data != null
                && command.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data != null
                && command.MeasurementWithoutChangeThreshold.Period.Data != null;

            // Leakage gets the same treatment: both duration and threshold must have data, or the
            // flag raised in the loop is cleared again.
            command.LeakageThresholdFlag =
                command.LeakageThreshold.Duration.Data != null && command.LeakageThreshold.Threshold.Data != null;

            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73), command, true);
        }

        /// <summary>
        /// Gets the set aes key frame.
        /// </summary>
        /// <param name="aesKey">New aes key</param>
        /// <param name="verificationCode">Verification code</param>
        /// <returns>The set aes key frame.</returns>
        internal Protocols.Wmbus.Frame GetSetAesKeyFrame(byte[] aesKey, byte[] verificationCode)
        {
            // The command gets the current AesKey, the verification code, the address, the GetAcc
            // value and the new key, in that order, and the frame uses the write C-field 0x73.
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73),
                new SetAesKey(
                    CryptoEngine,
                    AesKey,
                    verificationCode,
                    GetAddress(),
                    GetAcc(),
                    aesKey),
                true);
        }

        /// <summary>
        /// Gets the end fac mode frame.
        /// </summary>
        /// <returns>The end fac mode frame.</returns>
        internal Protocols.Wmbus.Frame GetEndFacModeFrame()
        {
            // This is the only frame here built with C-field 0x40, and its command gets only the
            // address and GetAcc value, without the crypto engine or keys.
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x40),
                new EndFacMode(GetAddress(), GetAcc()), true);
        }

        /// <summary>
        /// Gets the turn on off storage mode frame.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="minutes">The minutes.</param>
        /// <returns>The turn on off storage mode frame.</returns>
        internal Protocols.Wmbus.Frame GetTurnOnOffStorageSleepModeFrame(TurnOnStorageModeCommandsCodes command, byte minutes)
        {
            // The mode command code and the minute count go into the command unchanged, under
            // C-field 0x73.
            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x73),
                new TurnOnOffStorageSleepMode(
                    CryptoEngine,
                    AesKey,
                    GetAddress(),
                    GetAcc(),
                    command,
                    minutes),
                true);
        }

        /// <summary>
        /// Gets the turn on firmware update mode frame.
        /// </summary>
        /// <returns>The turn on firmware update mode frame.</returns>
        internal Protocols.Wmbus.Frame GetTurnOnFirmwareUpdateModeFrame()
        {
            var entry = new TurnOnFirmwareUpdateMode(CryptoEngine, AesKey, GetAddress(), GetAcc());
            // This is the only builder that calls Encode on its command before wrapping it in the
            // frame.
            entry.Encode();

            return new Protocols.APT_WMBUS_NA_1.Frame(GetWmbusFrameHeader(0x43), entry, true);
        }

        #region Service

        /// <summary>
        /// Gets the WMBUS frame header.
        /// </summary>
        /// <param name="cField">The C-field value.</param>
        private Protocols.Wmbus.DataLinkLayer.Header GetWmbusFrameHeader(byte cField)
        {
            // Each header combines the given C-field with the device's AField, Hw (0x07), Sw
            // (0x14) and manufacturer code.
            return new Protocols.Wmbus.DataLinkLayer.Header(cField, AField, Hw, Sw, ManufacturerCode, true);
        }

        /// <summary>
        /// Returns a new APT address for the device.
        /// </summary>
        /// <returns>The new address object.</returns>
        private Address GetAddress()
        {
            // Builds a new address on each call by decoding AField and combining it with the
            // manufacturer code, Sw and Hw, the same identity the header carries.
            return new Address(DecodeAField(AField), ManufacturerCode, Sw, Hw);
        }
        #endregion
    }
}
