/*
 * Decodes a wireless M-Bus frame into a fixed set of numbered registers and into profiles built
 * from several data records. Decode(Frame) makes sure the frame's application data is decoded,
 * then calls OnDecode. OnDecode works on a copy of the parameter list: GetDifProfiles first takes
 * out the compact profile records together with their clock and volume partners, then
 * Decode(Parameter) routes each remaining record to a register number chosen from its DIB and VIB.
 * After that, the memory-volume and APA profiles are built from the registers that were read.
 * GetRegisters creates the registers and wires their shared objects: the Watermeter, the
 * DeviceEvents, the DateTimeProvider, the first energy consumption register, and the memory
 * date/volume pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Enums;


namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    /// <summary>
    /// Register collection for this terminal type; it maps decoded wireless M-Bus records to
    /// register numbers and keeps the profiles built from the last decoded frame.
    /// </summary>
    public class RegistersCollection : AT.Communication.Registers.RegistersCollection
    {
        /// <summary>
        /// Passed to the Mbus, Apa and ApaDiagnostic registers when GetRegisters builds the
        /// register list.
        /// </summary>
        private readonly SoftwareType _softwareType;
        /// <summary>
        /// Register numbers that must be skipped when a manufacturer-specific record names its
        /// register through its first VIFE byte; the override below exposes the same instance.
        /// </summary>
        private readonly AT.Communication.Registers.Coders.UnsupportedRegisters _unsupportedRegisters;

        /// <summary>
        /// Replaced on every OnDecode call, and the previous profiles are disposed first; it stays
        /// null until the first frame with parameters is decoded.
        /// </summary>
        public IList<IProfile> DifProfiles { get; private set; }
        /// <summary>
        /// Rebuilt by OnDecode after all registers of a frame are decoded; the previous instance is
        /// disposed before it is replaced.
        /// </summary>
        public IProfile MemoryVolumeProfile { get; private set; }
        /// <summary>
        /// Built like MemoryVolumeProfile, from the same Watermeter and the same set of read
        /// registers.
        /// </summary>
        public IProfile ApaProfile { get; private set; }

        public override AT.Communication.Registers.Coders.UnsupportedRegisters UnsupportedRegisters
        {
            get { return _unsupportedRegisters; }
        }

        /// <summary>
        /// Only unsupportedRegisters is checked for null, because DecodeManufacturerSpecific
        /// dereferences it on every manufacturer-specific record.
        /// </summary>
        public RegistersCollection(SoftwareType softwareType, AT.Communication.Registers.Coders.UnsupportedRegisters unsupportedRegisters)
        {
            if (unsupportedRegisters == null)
            {
                throw new ArgumentNullException("unsupportedRegisters");
            }
            _softwareType = softwareType;
            _unsupportedRegisters = unsupportedRegisters;
        }

        /// <summary>
        /// A null frame throws directly, since that check is outside the try; every later failure
        /// is caught and stored in Error rather than thrown, so callers must inspect Error after
        /// the call.
        /// </summary>
        public void Decode(Frame frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }
            // Cleared first so an error from an earlier frame does not remain attached to this
            // decode.
            Error = null;
            try
            {
                // Application data is decoded lazily, only when the frame has not done so yet, so
                // a frame that was already decoded is not parsed twice.
                if (frame.ApplicationData == null)
                {
                    frame.DecodeApplicationData();
                }
                // The frame's own decoding error is rethrown here so that the catch below records
                // it in Error.
                if (frame.HasError)
                {
                    throw frame.Exception;
                }
                // A frame without application data leaves the registers untouched and returns with
                // Error still null.
                if (frame.ApplicationData == null)
                {
                    return;
                }
                OnDecode(frame);
            }
            catch (Exception exc)
            {
                // The exception is swallowed and kept, so the first failure from OnDecode, a
                // register decoder or a profile ends the decode and is reported only through
                // Error.
                Error = exc;
            }
        }

        /// <summary>
        /// Chooses a register number for one data record and lets that register decode it. If no
        /// case below matches, register stays null and the record is silently ignored.
        /// </summary>
        internal void Decode(Parameter parameter)
        {
            IWmbusRegister register = null;
            // Records with the manufacturer-specific DIF special function are handed off before
            // the VIB is read, because their layout is device specific.
            if (parameter.DIB.SpecialFunction == DifSpecialFunctions.ManufactureSpecific)
            {
                DecodeManufacturerSpecific(parameter);
                return;
            }
            // A record without a VIB cannot be classified by value type, so it is dropped.
            if (parameter.DIB.NoVib)
            {
                return;
            }
            switch (parameter.VIB.ValueType)
            {
                case ValueTypes.Unknown:
                    // Unknown value types are only used when the VIF is the manufacturer-specific
                    // code; there, the register number comes from the first VIFE byte.
                    if (parameter.VIB.VifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC)
                    {
                        DecodeManufacturerSpecific(parameter);
                        return;
                    }
                    break;
                case ValueTypes.Volume:
                    // A negative-contribution accumulation goes to register 17 whatever its
                    // storage number, so this test must stay ahead of the storage checks.
                    if (parameter.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_ACCUMULATION_NEGATIVE_CONTRIBUTION)
                    {
                        register = InternalGetOrCreateRegister(17);
                    }
                    else if (parameter.DIB.Storage == 0)
                    {
                        // Storage 0 is the current volume and goes to register 16.
                        register = InternalGetOrCreateRegister(16);
                    }
                    else if (parameter.DIB.Storage >= 8 && parameter.DIB.Storage <= 23)
                    {
                        // Historic storages 8..23 map to registers 144..159. For example, storage
                        // 8 gives 144 + 0 = 144 and storage 23 gives 144 + 15 = 159, which are the
                        // MemoryVolume registers created in GetRegisters. Storages 1..7 and above
                        // 23 fall through and are ignored.
                        register = InternalGetOrCreateRegister((byte) (144UL + (parameter.DIB.Storage - 8)));
                    }
                    break;
                case ValueTypes.AvgDuration:
                    register = InternalGetOrCreateRegister(20);
                    break;
                case ValueTypes.OperatingTime:
                    // Only an operating time given in days is stored; other units leave register
                    // null.
                    if (parameter.VIB.Unit == Units.TimeDays)
                    {
                        register = InternalGetOrCreateRegister(48);
                    }
                    break;
                case ValueTypes.VolumeFlow:
                    register = InternalGetOrCreateRegister(19);
                    break;
                case ValueTypes.Datetime:
                    // The current date/time is routed by data field width: 16-bit goes to 3,
                    // 32-bit to 4 and 48-bit to 5. Any other width is ignored.
                    if (parameter.DIB.Storage == 0)
                    {
                        switch (parameter.DIB.DataField.Type)
                        {
                            case DataFieldTypes.DIF_16_BIT_INTEGER:
                                register = InternalGetOrCreateRegister(3);
                                break;

                            case DataFieldTypes.DIF_32_BIT_INTEGER:
                                register = InternalGetOrCreateRegister(4);
                                break;

                            case DataFieldTypes.DIF_48_BIT_INTEGER:
                                register = InternalGetOrCreateRegister(5);
                                break;
                        }
                    }
                    else if (parameter.DIB.Storage >= 8 && parameter.DIB.Storage <= 23 && parameter.VIB.VifCode == VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I && parameter.DIB.DataField.Type == DataFieldTypes.DIF_32_BIT_INTEGER)
                    {
                        // Historic dates map the same way as historic volumes, to 128..143, but
                        // only for 32-bit type F date/time records. For example, storage 10 gives
                        // 128 + 2 = 130, the MemoryDate paired with MemoryVolume 146.
                        register = InternalGetOrCreateRegister((byte)(128UL + (parameter.DIB.Storage - 8)));
                    }
                    break;
                case ValueTypes.FabricationNo:
                    register = InternalGetOrCreateRegister(8);
                    break;
                case ValueTypes.EnhIdentification:
                    register = InternalGetOrCreateRegister(9);
                    break;
                case ValueTypes.ModelVersion:
                    register = InternalGetOrCreateRegister(14);
                    break;
                case ValueTypes.HardwareVersionNumber:
                    register = InternalGetOrCreateRegister(10);
                    break;
                case ValueTypes.HardwareMertologyFrimwareVersionNumber:
                    register = InternalGetOrCreateRegister(11);
                    break;
                case ValueTypes.Customer:
                    register = InternalGetOrCreateRegister(12);
                    break;
                case ValueTypes.CustomerLocation:
                    register = InternalGetOrCreateRegister(13);
                    break;
                case ValueTypes.ErrorFlagsBinary:
                    // Error flags go through DecodeManufacturerSpecific, which only acts when the
                    // VIF is the device-specific error flags code (register 96); otherwise nothing
                    // is decoded.
                    DecodeManufacturerSpecific(parameter);
                    return;
                case ValueTypes.SpecialSuplierInformation:
                    register = InternalGetOrCreateRegister(15);
                    break;
                case ValueTypes.PeriodOfNominalDataTransmission:
                    register = InternalGetOrCreateRegister(32);
                    break;
                case ValueTypes.SecurityKey:
                    register = InternalGetOrCreateRegister(39);
                    break;
                case ValueTypes.RfLevel:
                    // The RF level register depends on the function field: instantaneous gives 40
                    // and value during error state gives 41. Other function fields are ignored.
                    if (parameter.DIB.FunctionField == FunctionFields.InstantaneousValue)
                    {
                        register = InternalGetOrCreateRegister(40);
                    }
                    else if (parameter.DIB.FunctionField == FunctionFields.ValueDuringErrState)
                    {
                        register = InternalGetOrCreateRegister(41);
                    }
                    break;
                case ValueTypes.SizeOfStorageBlock:
                    register = InternalGetOrCreateRegister(57);
                    break;
                case ValueTypes.StorageInterval:
                    register = InternalGetOrCreateRegister(58);
                    break;
            }
            // The null-conditional call is what makes unmatched records a no-op.
            register?.Decode(parameter);
        }

        /// <summary>
        /// Handles the three device-specific record forms, tried in this order; a record that fits
        /// none of them is ignored.
        /// </summary>
        private void DecodeManufacturerSpecific(Parameter parameter)
        {
            if (parameter.DIB.SpecialFunction == DifSpecialFunctions.ManufactureSpecific)
            {
                // The whole record is wrapped in a ManufacturerSpecific container, which decodes
                // its contents back into this collection.
                var manufacturerSpecificContainer = new WmbusParameters.ManufacturerSpecific(parameter);
                manufacturerSpecificContainer.Decode(this);
            }
            else if (parameter.VIB.VifCode == VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC)
            {
                // Device-specific binary error flags always land in register 96.
                InternalGetOrCreateRegister(96).Decode(parameter);
            }
            else if (parameter.VIB.VifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC && parameter.VIB.ManufacturerSpecificVife != null && parameter.VIB.ManufacturerSpecificVife.Length > 0)
            {
                // The first manufacturer-specific VIFE byte is taken directly as the register
                // number; for example, a first byte of 58 selects register 58. The length check
                // above keeps an empty VIFE from reaching this index.
                var registerNumber = parameter.VIB.ManufacturerSpecificVife[0];
                // Numbers listed as unsupported are skipped before a register is looked up or
                // created for them.
                if (_unsupportedRegisters.Contains(registerNumber))
                {
                    return;
                }
                InternalGetOrCreateRegister(registerNumber).Decode(parameter);
            }
        }

        /// <summary>
        /// Scans from the end and returns the highest index whose item matches, or -1 if none does,
        /// including for an empty list; this lets callers pick the last matching record.
        /// </summary>
        private static int LastIndexOf<T>(IList<T> list, Func<T, bool> predicate)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (predicate(list[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds one DifProfile per compact-profile record, pairing it with a clock record and a
        /// volume record that share its storage number. Matched partners are removed from
        /// parameters, and so is the source list that OnDecode later decodes record by record.
        /// </summary>
        private IList<IProfile> GetDifProfiles(List<Parameter> parameters)
        {
            var result = new List<IProfile>();
            // Selects the compact-profile records that have a VIB; each is treated as the header
            // of one profile.
            var tmpParameters = parameters.GetAndRemoveWhere(p => p.DIB.NoVib == false && p.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_COMPACT_PROFILE_WITHOUT_REGISTERS);
            foreach (var currentParameter in tmpParameters)
            {
                // Looks for the last date/time record with the same storage number. A profile
                // without one is skipped and no DifProfile is built for it.
                var indexClock = LastIndexOf(parameters, p => p.DIB.Storage == currentParameter.DIB.Storage && p.DIB.NoVib == false && p.VIB.ValueType == ValueTypes.Datetime);
                if (indexClock == -1)
                {
                    continue;
                }
                var clockParameter = parameters[indexClock];
                // Removal keeps the clock from also being decoded as an ordinary register in
                // OnDecode, and from being matched by a later profile with the same storage. It
                // happens before the volume search, so if the volume search then fails, the clock
                // record is still gone from the list.
                parameters.RemoveAt(indexClock);//must delete
                // The volume partner must match the profile record's storage, value type and unit;
                // the last such record is taken.
                var indexVolume = LastIndexOf(parameters, p => p.DIB.Storage == currentParameter.DIB.Storage && p.DIB.NoVib == false
                                                               && p.VIB.ValueType == currentParameter.VIB.ValueType && p.VIB.Unit == currentParameter.VIB.Unit);
                if (indexVolume == -1)
                {
                    continue;
                }
                var volumeParameter = parameters[indexVolume];
                // Removed for the same reason as the clock, so each data record feeds at most one
                // profile.
                parameters.RemoveAt(indexVolume);//must delete
                var profile = new DifProfile(currentParameter, clockParameter, volumeParameter);
                // Decoded right away from the three records; the profile is added to the result
                // without checking its outcome.
                profile.Decode();
                result.Add(profile);
            }
            return result;
        }

        /// <summary>
        /// Creates the full register set. Several registers receive the same object instances, so
        /// the wiring below ties their values together: the Watermeter and its model, the clocks
        /// behind DateTimeProvider, the event registers and DeviceEvents, and the energy
        /// consumption chain.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            var technicalDeviceParameters = new Watermeter();
            var watermeterModel = new WatermeterModel(technicalDeviceParameters);
            // Watermeter and WatermeterModel reference each other; the model gets the Watermeter
            // in its constructor, and the back reference is set here.
            technicalDeviceParameters.WatermeterModel = watermeterModel;
            var events = new DeviceEvents();
            var clock4B = new Clock4B();
            var clockMbus2B = new ClockMbus2B();
            var clockMbus4B = new ClockMbus4B();
            var clockMbus6B = new ClockMbus6B();
            // The four clock registers are shared with DateTimeProvider, and the same instances
            // are added to the list, so Clock3B and the event registers see values decoded into
            // those clocks.
            var dateTimeProvider = new DateTimeProvider(clock4B, clockMbus2B, clockMbus4B, clockMbus6B);
            // MemoryVolume numbers 144..159 are the targets of the storage 8..23 volume mapping in
            // Decode(Parameter).
            var memoryVolume0 = new MemoryVolume(144, technicalDeviceParameters);
            var memoryVolume1 = new MemoryVolume(145, technicalDeviceParameters);
            var memoryVolume2 = new MemoryVolume(146, technicalDeviceParameters);
            var memoryVolume3 = new MemoryVolume(147, technicalDeviceParameters);
            var memoryVolume4 = new MemoryVolume(148, technicalDeviceParameters);
            var memoryVolume5 = new MemoryVolume(149, technicalDeviceParameters);
            var memoryVolume6 = new MemoryVolume(150, technicalDeviceParameters);
            var memoryVolume7 = new MemoryVolume(151, technicalDeviceParameters);
            var memoryVolume8 = new MemoryVolume(152, technicalDeviceParameters);
            var memoryVolume9 = new MemoryVolume(153, technicalDeviceParameters);
            var memoryVolumeA = new MemoryVolume(154, technicalDeviceParameters);
            var memoryVolumeB = new MemoryVolume(155, technicalDeviceParameters);
            var memoryVolumeC = new MemoryVolume(156, technicalDeviceParameters);
            var memoryVolumeD = new MemoryVolume(157, technicalDeviceParameters);
            var memoryVolumeE = new MemoryVolume(158, technicalDeviceParameters);
            var memoryVolumeF = new MemoryVolume(159, technicalDeviceParameters);
            // MemoryDate numbers 128..143 are the targets of the storage 8..23 date mapping,
            // sixteen below their volume partners.
            var memoryDate0 = new MemoryDate(128);
            var memoryDate1 = new MemoryDate(129);
            var memoryDate2 = new MemoryDate(130);
            var memoryDate3 = new MemoryDate(131);
            var memoryDate4 = new MemoryDate(132);
            var memoryDate5 = new MemoryDate(133);
            var memoryDate6 = new MemoryDate(134);
            var memoryDate7 = new MemoryDate(135);
            var memoryDate8 = new MemoryDate(136);
            var memoryDate9 = new MemoryDate(137);
            var memoryDateA = new MemoryDate(138);
            var memoryDateB = new MemoryDate(139);
            var memoryDateC = new MemoryDate(140);
            var memoryDateD = new MemoryDate(141);
            var memoryDateE = new MemoryDate(142);
            var memoryDateF = new MemoryDate(143);
            // Each date is linked to the volume with the same suffix, for example 128 with 144;
            // this block and the next set the two directions of each link.
            memoryDate0.MemoryVolumeRegister = memoryVolume0;
            memoryDate1.MemoryVolumeRegister = memoryVolume1;
            memoryDate2.MemoryVolumeRegister = memoryVolume2;
            memoryDate3.MemoryVolumeRegister = memoryVolume3;
            memoryDate4.MemoryVolumeRegister = memoryVolume4;
            memoryDate5.MemoryVolumeRegister = memoryVolume5;
            memoryDate6.MemoryVolumeRegister = memoryVolume6;
            memoryDate7.MemoryVolumeRegister = memoryVolume7;
            memoryDate8.MemoryVolumeRegister = memoryVolume8;
            memoryDate9.MemoryVolumeRegister = memoryVolume9;
            memoryDateA.MemoryVolumeRegister = memoryVolumeA;
            memoryDateB.MemoryVolumeRegister = memoryVolumeB;
            memoryDateC.MemoryVolumeRegister = memoryVolumeC;
            memoryDateD.MemoryVolumeRegister = memoryVolumeD;
            memoryDateE.MemoryVolumeRegister = memoryVolumeE;
            memoryDateF.MemoryVolumeRegister = memoryVolumeF;
            // Back-links from each volume to its date, completing the pairs set above.
            memoryVolume0.MemoryDateRegister = memoryDate0;
            memoryVolume1.MemoryDateRegister = memoryDate1;
            memoryVolume2.MemoryDateRegister = memoryDate2;
            memoryVolume3.MemoryDateRegister = memoryDate3;
            memoryVolume4.MemoryDateRegister = memoryDate4;
            memoryVolume5.MemoryDateRegister = memoryDate5;
            memoryVolume6.MemoryDateRegister = memoryDate6;
            memoryVolume7.MemoryDateRegister = memoryDate7;
            memoryVolume8.MemoryDateRegister = memoryDate8;
            memoryVolume9.MemoryDateRegister = memoryDate9;
            memoryVolumeA.MemoryDateRegister = memoryDateA;
            memoryVolumeB.MemoryDateRegister = memoryDateB;
            memoryVolumeC.MemoryDateRegister = memoryDateC;
            memoryVolumeD.MemoryDateRegister = memoryDateD;
            memoryVolumeE.MemoryDateRegister = memoryDateE;
            memoryVolumeF.MemoryDateRegister = memoryDateF;
            // The first consumption register is passed to each EnergyConsumptionX (numbered
            // 113..126), and EnergyConsumptionTotal receives all fifteen instances.
            var energyConsumption1 = new EnergyConsumption1();
            var energyConsumption2 = new EnergyConsumptionX(113, energyConsumption1);
            var energyConsumption3 = new EnergyConsumptionX(114, energyConsumption1);
            var energyConsumption4 = new EnergyConsumptionX(115, energyConsumption1);
            var energyConsumption5 = new EnergyConsumptionX(116, energyConsumption1);
            var energyConsumption6 = new EnergyConsumptionX(117, energyConsumption1);
            var energyConsumption7 = new EnergyConsumptionX(118, energyConsumption1);
            var energyConsumption8 = new EnergyConsumptionX(119, energyConsumption1);
            var energyConsumption9 = new EnergyConsumptionX(120, energyConsumption1);
            var energyConsumptionA = new EnergyConsumptionX(121, energyConsumption1);
            var energyConsumptionB = new EnergyConsumptionX(122, energyConsumption1);
            var energyConsumptionC = new EnergyConsumptionX(123, energyConsumption1);
            var energyConsumptionD = new EnergyConsumptionX(124, energyConsumption1);
            var energyConsumptionE = new EnergyConsumptionX(125, energyConsumption1);
            var energyConsumptionF = new EnergyConsumptionX(126, energyConsumption1);
            var frequency = new Frequency();
            // Calibration holds the same Frequency instance that is also added to the list, so
            // both work on one object.
            var calibration = new Calibration(frequency);
            // Each instance wired above is the one placed in this list, which keeps the shared
            // references consistent with what GetOrCreateRegister returns.
            return new List<IRegister>
                {
                    new Clock3B(dateTimeProvider),
                    clock4B,
                    clockMbus2B,
                    clockMbus4B,
                    clockMbus6B,
                    new FabricationNo(),
                    new IdentificationNo(),
                    new HardwareVersionNumber(),
                    new SoftwareVersionNumber(),
                    new CustomerNumber(),
                    new CustomerLocation(),
                    watermeterModel,
                    new PowerSupply(),
                    new Volume(technicalDeviceParameters),
                    new ReverseVolume(technicalDeviceParameters),
                    new Registers.Flow(technicalDeviceParameters),
                    new FlowMbus(technicalDeviceParameters),
                    new AverageDurationPeriod(),
                    technicalDeviceParameters,
                    new Adc(),
                    new AdcThreshold(),
                    new AdcRange(),
                    new TipPosition(),
                    new PeriodSynchronus(),
                    new TransmissionSettings(),
                    new Schedule(),
                    new Mbus(_softwareType), 
                    new Apa(_softwareType),
                    new ApaDiagnostic(_softwareType), 
                    new ApaEvents(),
                    new AesKey(),
                    new RfLevel(),
                    new RfLevelNoise(),
                    calibration,
                    frequency,
                    new IncorrectCreditsCounter(),
                    new CorrectCreditsCounter(), 
                    new WorkingDays(),
                    new Voltage(),
                    new Energy(),
                    new EeEnergy(),
                    new EeReset(),
                    new EeBootloader(), 
                    new EeAutotest(),
                    new ProfileDay(),
                    new ProfileSize(),
                    new ProfilePeriod(),
                    new MagneticFieldEvent(events, dateTimeProvider),
                    new StrongLightingEvent(events, dateTimeProvider),
                    new DeviceRemovedEvent(events, dateTimeProvider),
                    new NoFlowEvent(events, dateTimeProvider),
                    new MinFlowEvent(events, dateTimeProvider, technicalDeviceParameters),
                    new MaxFlowEvent(events, dateTimeProvider, technicalDeviceParameters),
                    new ReverseFlowEvent(events, dateTimeProvider, technicalDeviceParameters),
                    new WaterLeakageEvent(events, dateTimeProvider, technicalDeviceParameters),
                    new ProcessorResetEvent(events, dateTimeProvider),
                    new TipErrorEvent(events, dateTimeProvider),
                    new LowBatteryVoltageEvent(events, dateTimeProvider),
                    new WorkingTimeExceedBatteryLifeEvent(events, dateTimeProvider),
                    new BatteryPowerOverflowEvent(events, dateTimeProvider),
                    new AutotestEvent(events, dateTimeProvider),
                    new AccessErrorEvent(events, dateTimeProvider),
                    new InstructionExecutedEvent(events, dateTimeProvider),
                    new StrongLightingThreshold(),
                    new NoFlowThreshold(technicalDeviceParameters),
                    new MinFlowThreshold(technicalDeviceParameters, watermeterModel),
                    new MaxFlowThreshold(technicalDeviceParameters, watermeterModel),
                    new ReverseFlowThreshold(technicalDeviceParameters),
                    new WaterLeakageThreshold(technicalDeviceParameters, watermeterModel),
                    new LowBatteryVoltageThreshold(),
                    new WorkingTimeExceedBatteryLifeThreshold(),
                    new BatteryPowerOverflowThreshold(),
                    new AccessErrorThreshold(), 
                    events,
                    new Registers.Autoreset(technicalDeviceParameters),
                    energyConsumption1,
                    energyConsumption2,
                    energyConsumption3,
                    energyConsumption4,
                    energyConsumption5,
                    energyConsumption6,
                    energyConsumption7,
                    energyConsumption8,
                    energyConsumption9,
                    energyConsumptionA,
                    energyConsumptionB,
                    energyConsumptionC,
                    energyConsumptionD,
                    energyConsumptionE,
                    energyConsumptionF,
                    new EnergyConsumptionTotal(energyConsumption1, energyConsumption2,
                    energyConsumption3, energyConsumption4, energyConsumption5, energyConsumption6, energyConsumption7, energyConsumption8, 
                    energyConsumption9, energyConsumptionA, energyConsumptionB, energyConsumptionC, energyConsumptionD, energyConsumptionE,
                    energyConsumptionF),
                    memoryDate0,
                    memoryDate1,
                    memoryDate2,
                    memoryDate3,
                    memoryDate4,
                    memoryDate5,
                    memoryDate6,
                    memoryDate7,
                    memoryDate8,
                    memoryDate9,
                    memoryDateA,
                    memoryDateB,
                    memoryDateC,
                    memoryDateD,
                    memoryDateE,
                    memoryDateF,
                    memoryVolume0,
                    memoryVolume1,
                    memoryVolume2,
                    memoryVolume3,
                    memoryVolume4,
                    memoryVolume5,
                    memoryVolume6,
                    memoryVolume7,
                    memoryVolume8,
                    memoryVolume9,
                    memoryVolumeA,
                    memoryVolumeB,
                    memoryVolumeC,
                    memoryVolumeD,
                    memoryVolumeE,
                    memoryVolumeF,
                    new VolumeData(240, technicalDeviceParameters),
                    new VolumeData(241, technicalDeviceParameters),
                    new VolumeData(242, technicalDeviceParameters),
                    new VolumeData(243, technicalDeviceParameters),
                    new VolumeData(244, technicalDeviceParameters),
                    new VolumeData(245, technicalDeviceParameters),
                    new VolumeData(246, technicalDeviceParameters),
                    new VolumeData(247, technicalDeviceParameters),
                    new VolumeData(248, technicalDeviceParameters),
                    new VolumeData(249, technicalDeviceParameters),
                    new VolumeData(250, technicalDeviceParameters),
                    new VolumeData(251, technicalDeviceParameters),
                    new VolumeData(252, technicalDeviceParameters),
                    new VolumeData(253, technicalDeviceParameters),
                    new VolumeData(254, technicalDeviceParameters),
                    new VolumeData(255, technicalDeviceParameters)
                };
        }

        /// <summary>
        /// Decodes the frame's parameter list into registers and profiles. A frame whose parameter
        /// list is null leaves everything, including the profiles, as it was.
        /// </summary>
        protected virtual void OnDecode(Frame frame)
        {
            if (frame.ApplicationData.Parameters != null && frame.ApplicationData.Parameters.Parameters != null)
            {
                // ToList copies the records, so GetDifProfiles can remove entries without altering
                // the frame's own list.
                var parameters = frame.ApplicationData.Parameters.Parameters.ToList();
                // This cast requires register 21 to be the Watermeter instance. If it is not, the
                // cast throws and Decode(Frame) stores the error.
                var technicalDeviceParameters = (Watermeter) GetOrCreateRegister(21);
                // Profiles from the previous frame are disposed before they are replaced.
                if (DifProfiles != null)
                {
                    foreach (var profile in DifProfiles)
                    {
                        profile.Dispose();
                    }
                    DifProfiles = null; 
                }
                // Profiles are extracted before the per-record loop, so that records consumed by a
                // profile are not also decoded as single registers.
                DifProfiles = GetDifProfiles(parameters);
                foreach (var parameter in parameters)
                {
                    // Idle filler records carry no data and are skipped.
                    if (parameter.DIB.SpecialFunction != DifSpecialFunctions.IdleFiller)
                    {
                        Decode(parameter);
                    }
                }
                // Read after every record has been decoded, so both profiles below are built from
                // this frame's register values.
                var readRegisters = GetReadRegisters();
                if (MemoryVolumeProfile != null)
                {
                    MemoryVolumeProfile.Dispose();
                    MemoryVolumeProfile = null;
                }
                // The memory-volume profile is decoded and assigned before its error is checked,
                // so it stays available even when it fails.
                var memoryVolumeDataProfile = new MemoryVolumeDataProfile(technicalDeviceParameters, readRegisters);
                memoryVolumeDataProfile.Decode();
                MemoryVolumeProfile = memoryVolumeDataProfile;
                if (ApaProfile != null)
                {
                    ApaProfile.Dispose();
                    ApaProfile = null;
                }
                var apaProfile = new ApaProfile(technicalDeviceParameters, readRegisters);
                apaProfile.Decode();
                ApaProfile = apaProfile;
                // Errors are thrown only after both profiles are assigned. The memory-volume error
                // is checked first, so when both fail, only that one reaches Error through
                // Decode(Frame).
                if (MemoryVolumeProfile.HasError)
                {
                    // ReSharper disable once PossibleInvalidOperationException
                    throw MemoryVolumeProfile.Error;
                }
                if (ApaProfile.HasError)
                {
                    // ReSharper disable once PossibleInvalidOperationException
                    throw ApaProfile.Error;
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the register found for the number does not
        /// implement IWmbusRegister.
        /// </summary>
        internal IWmbusRegister InternalGetOrCreateRegister(byte number)
        {
            return (IWmbusRegister)GetOrCreateRegister(number);
        }
    }
}
