/*
 * Acts as the driver for a radio water meter: it builds encrypted request frames for reading,
 * writing, confirming storage mode and sending bootloader pages, and it decodes answers into a
 * register collection. The date, serial number, events and monthly logged reads are all derived
 * from that decoded collection. Every frame builder takes the access number either from its
 * caller, storing it with SetAcc first, or from the current GetAcc value. All frames use the
 * device's CryptoEngine and AesKey. The register-based getters only return data after OnDecode has
 * filled Registers, and RegisterCodes names the byte code of each register those methods look up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Validators;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Pulses;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Reads;
using AT.Enums;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1
{
    public class Device : WaterMeterBase<RegistersCollection>
    {
        #region Propeties

        /// <summary>
        /// The setter stores into the base property and the getter casts it back, so anything other
        /// than an AtWmbus161 placed in base.Model makes this getter throw InvalidCastException.
        /// </summary>
        public new AtWmbus161 Model
        {
            get { return (AtWmbus161)base.Model; }
            set { base.Model = value; }
        }

        /// <summary>
        /// A single pulse weight is exposed, as a new array on each access, and GetRegisters passes
        /// it into the register collection.
        /// </summary>
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get { return new[] { WaterMeterPulseTypes.Coefficient_1 }; }
        }
        public override uint MinRadioNumber
        {
            get { return 0; }
        }
        /// <summary>
        /// Together with MinRadioNumber this bounds radio numbers to 0 through 99999999, the
        /// largest value with eight decimal digits.
        /// </summary>
        public override uint MaxRadioNumber
        {
            get { return 99999999; }
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.Direct; }
        }

        public override byte Hw
        {
            // Derived from the MeterType override below rather than stored separately, so changing
            // MeterType changes Hw too.
            get { return (byte)MeterType; }
        }

        public override IEnumerable<byte> SupportedSw
        {
            // A fresh set is built on every access, holding only the software byte 0x05.
            get { return new HashSet<byte>(new byte[] { 0x05 }); }
        }

        public override string ManufacturerCode
        {
            get { return "APA"; }
        }

        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.AesCbcVZmienny; }
        }

        public override AT.Models.Devices.Types Type
        {
            get { return AT.Models.Devices.Types.At_WL161_RF; }
        }

        public override MeterTypes MeterType
        {
            get { return MeterTypes.Water; }
        }

        public override bool IsRotaryRegister
        {
            get { return true; }
        }

        internal override RegistersBeforeWriteValidator[] Validators
        {
            // Returns a new array with one validator each time it is read.
            get { return new RegistersBeforeWriteValidator[] { new FrameT1ConfigurationValidator() }; }
        }

        /// <summary>
        /// Each entry pairs a register code with a second number, and GetRegisters hands the whole
        /// list to the register collection. Codes 0x45, 0x8D, 0xB7 and 0xB9 fall in gaps of
        /// RegisterCodes, while 0xB8 is CfgRangesOfDetectors. Being virtual, a derived device can
        /// replace the list.
        /// </summary>
        protected virtual UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return new UnsupportedRegisters
                {
                    new UnsupportedRegister(0x45, 9),
                    new UnsupportedRegister(0x8D, 1),
                    new UnsupportedRegister(0xB7, 8),
                    new UnsupportedRegister(RegisterCodes.CfgRangesOfDetectors, 6),
                    new UnsupportedRegister(0xB9, 1)
                };
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The cast to TimeSpan? makes this call resolve to the protected constructor instead of to
        /// itself. The public constructors then set the default model, which the protected one
        /// leaves untouched.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : this((TimeSpan?)timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus161.DefaultModel;
        }

        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : this((TimeSpan?)null, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus161.DefaultModel;
        }

        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #endregion

        #region Methods

        public AtWmbus161[] GetAvailableModels()
        {
            // Lists every value of AtWmbus161 through EnumExtension, a new array per call.
            return EnumExtension.GetValues<AtWmbus161>().ToArray();
        }

        /// <summary>
        /// Zwraca ramkę odczytu lub ramkę nadsłuchu
        /// </summary>
        /// <param name="regNumbersToRead">parametry do odczytu</param>
        public Frame GetFrameT2ToRead(byte acc, ICollection<byte> regNumbersToRead)
        {
            // Storing acc first keeps the number in the frame and the number later returned by
            // GetAcc the same.
            SetAcc(acc);
            var clock = new RtcClock4B();//puste
            // This constructor form, which takes the registers and the code list, builds a read
            // request; the write path below uses a different form.
            var parameter = new ManufacturerSpecific(Registers, clock, regNumbersToRead);
            // Both read and write requests go out with CI field 0x5B and a long header, through
            // the same helper and key.
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.CMDToDevice12Bytes_0x5B, acc, new[] { parameter }, CryptoEngine, AesKey);
        }

        /// <summary>
        /// Zwraca ramkę odczytu lub ramkę nadsłuchu
        /// </summary>
        /// <param name="regNumbersToRead">parametry do odczytu</param>
        public Frame GetFrameT2ToRead(ICollection<byte> regNumbersToRead)
        {
            // Reuses the current access number instead of taking a new one.
            return GetFrameT2ToRead(GetAcc(), regNumbersToRead);
        }

        /// <summary>
        /// Zwraca ramkę zapisu, do ustawiania parametrów
        /// </summary>
        /// <param name="numbersOfRegistersToWrite">parametry do zapisu</param>
        public Frame GetFrameT2ToSave(byte acc, byte profileId, ControlByte controlByte,
            IEnumerable<AT.Models.Events.Types> eventsToReset, IEnumerable<byte> numbersOfRegistersToWrite)
        {
            SetAcc(acc);
            var clock = new RtcClock4B();
            // When no register numbers are given, the list stays null rather than empty, and null
            // is what reaches ManufacturerSpecific.
            List<IRegister> registersToWrite = null;
            if (numbersOfRegistersToWrite != null)
            {
                registersToWrite = new List<IRegister>();
                foreach (var regNumber in numbersOfRegistersToWrite)
                {
                    // Any code that yields no register aborts the whole frame with
                    // RegisterNotFound, so no partial write frame is built. A number repeated in
                    // the input is added twice.
                    var reg = Registers.GetOrCreateRegister(regNumber);
                    if (reg == null)
                        throw new AtException(AtErrorCodes.RegisterNotFound);
                    registersToWrite.Add(reg);
                }
            }
            // The write form carries the clock, control byte, events to reset, profile id and the
            // resolved registers.
            var parameter = new ManufacturerSpecific(clock, controlByte, eventsToReset, profileId, registersToWrite);
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.CMDToDevice12Bytes_0x5B, acc, new[] { parameter }, CryptoEngine, AesKey);
        }

        /// <summary>
        /// Zwraca ramkę zapisu, do ustawiania parametrów
        /// </summary>
        /// <param name="numbersOfRegistersToWrite">parametry do zapisu</param>
        public Frame GetFrameT2ToSave(byte profileId, ControlByte controlByte, IEnumerable<AT.Models.Events.Types> eventsToReset,
            IEnumerable<byte> numbersOfRegistersToWrite)
        {
            return GetFrameT2ToSave(GetAcc(), profileId, controlByte, eventsToReset, numbersOfRegistersToWrite);
        }

        /// <summary>
        /// Zwraca ramkę zapisu, do potwierdzenia przejścia w tryb pracy magazynowy
        /// </summary>
        public Frame GetFrameT2ToConfirmTurnOnStorageMode()
        {
            return GetFrameT2ToConfirmTurnOnStorageMode(GetAcc());
        }

        /// <summary>
        /// Zwraca ramkę zapisu, do potwierdzenia przejścia w tryb pracy magazynowy
        /// </summary>
        public Frame GetFrameT2ToConfirmTurnOnStorageMode(byte acc)
        {
            SetAcc(acc);
            // Unlike the other requests this is a SND-NKE frame built directly, with serial number
            // 0, sync mode on and a configuration field that carries only the encryption mode.
            return new FrameSndNke(AField, Hw, Sw, ManufacturerCode, serialNumber: 0,
                configurationField: new ConfigurationField { EncryptionMode = EncryptionMode }, acc: acc,
                syncMode: true, cryptoEngine: CryptoEngine, aesKey: AesKey);
        }

        internal Frame GetFrameBootloader(byte numberOfPage, byte[] pageData)
        {
            // Uses the current access number without calling SetAcc, so consecutive pages share
            // the stored value until some other call changes it.
            var parameter = new ManufacturerSpecific(new RtcClock4B(), numberOfPage, pageData);
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.CMDToDevice12Bytes_0x5B, GetAcc(), new[] { parameter }, CryptoEngine, AesKey);
        }

        protected override IEnumerable<AT.Models.Events.Types> OnGetAvailableEvents()
        {
            // Starts from the static event set and adds UndefinedState; the hash set drops it if
            // the static set already holds it.
            var ele = new HashSet<AT.Models.Events.Types>(DeviceEvents.StaticAvailableEvents)
            {
                AT.Models.Events.Types.UndefinedState
            };
            return ele;
        }

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            base.OnGetEventsDetails(readDate, collection);
            // Runs after the base has filled the collection, so a T1 frame that lacks the volume
            // register adds or updates an UndefinedState alarm and marks it current and occurred.
            if (Registers.ManufacturerSpecific.T1FrameNotContainVolumeRegister)
            {
                var @event = collection.GetOrCreateAlarm(AT.Models.Events.Types.UndefinedState, null);
                @event.IsCurrent = true;
                @event.Occurred = true;
            }
        }

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            // The cast with as yields null for a missing or differently typed register, and any
            // null along the chain makes the method return null instead of throwing.
            var clock = Registers.GetReadRegister(RegisterCodes.Clock) as Clock;
            if (clock != null && clock.Value != null && clock.Value.Clock != null)
            {
                // The time of day is taken from the same DateAndTime value, so both parts always
                // agree.
                return new DeviceDateAndTime(clock.Value.Clock.DateAndTime, clock.Value.Clock.DateAndTime.TimeOfDay);
            }
            return null;
        }

        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            var serialNumberRegister = Registers.GetReadRegister(RegisterCodes.CfgManufacturerNumber) as CfgManufacturerNumber;
            if (serialNumberRegister == null)
                return null;
            // The invariant culture keeps the digits free of locale-specific formatting.
            var serialNumber = serialNumberRegister.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return new Alphanumeric(AT.Models.Parameters.Types.MeterSerialNumber, serialNumber, "1");
        }

        protected override RegistersCollection GetRegisters()
        {
            // Builds the collection from the two overridable properties above, so overrides of
            // either change which registers it handles.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }

        protected override void OnDecode(Frame frame)
        {
            // The order of checks matters. A decoding error stored in Registers is thrown first,
            // then missing application data, and only after that the manufacturer error code.
            Registers.Decode(frame);
            if (Registers.HasError)
                throw Registers.Error;
            if (frame.ApplicationData == null)
                throw new NullReferenceException("ApplicationData");
            // Error codes 0 to 2 are accepted and 3 or higher throw. For example, a code of 2
            // passes, while 3 raises ManufacturerResponseErrorCodeException carrying 3.
            if (Registers.ManufacturerSpecific.ErrorCode != null && Registers.ManufacturerSpecific.ErrorCode.Value >= 3)
            {
                throw new Exceptions.ManufacturerResponseErrorCodeException(Registers.ManufacturerSpecific.ErrorCode.Value);
            }
        }

        protected override bool AreLoggedReadsReceived()
        {
            var readBaseRegisters = Registers.GetReadRegisters(true);
            // Logged reads count as received once any monthly volume register is among the read
            // registers.
            return readBaseRegisters.Any(r => r is VolumeSavedMonthBase);
        }

        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            // Reads are merged by date, and a later register overwrites an earlier read with the
            // same date. For example, two registers holding 1 Feb and 1 Jan, plus a second 1 Feb,
            // give two entries.
            var readBaseRegisters = Registers.GetReadRegisters();
            Dictionary<DateTime, ReadData> all = new Dictionary<DateTime, ReadData>();

            foreach (var r in readBaseRegisters)
            {
                if(r is VolumeSavedMonthBase)
                {
                    var lastRead = (VolumeSavedMonthBase)r;
                    // When the reading is not sure, each register is first decoded again against
                    // the supplied readDate.
                    if (!isSureReading)
                        lastRead.DecodeManually(readDate);
                    foreach (var read in lastRead.Value)
                    {
                        if (all.ContainsKey(read.ReadDate))
                            all[read.ReadDate] = read;
                        else
                            all.Add(read.ReadDate, read);
                    }
                }
            }
            // Every merged read gets the same SureReading flag, whatever the register set before.
            foreach (var value in all)
            {
                value.Value.SureReading = isSureReading;
            }

            // Sorted newest first, so the example above yields 1 Feb then 1 Jan. When nothing was
            // found the result is null rather than an empty array.
            if (all.Any())
                return all.Values.OrderByDescending(r => r.ReadDate).ToArray();
            return null;
        }

        #endregion
    }

    #region Registers

    /// <summary>
    /// Holds the byte codes that Device and its registers use for lookups, grouped into
    /// measurements, events, parameters and EEPROM.
    /// </summary>
    public class RegisterCodes
    {
        #region Pomiary

        //realTime
        public const Byte Volume = 0x10;
        public const Byte Flow = 0x11;

        public const Byte DetectorsIntantageousValues = 0x40;
        public const Byte Voltage = 0x41;
        public const Byte BatteryEnergy = 0x42;
        public const Byte WorkingDays = 0x43;
        public const Byte ThresholdsOfDetectors = 0x44;
        public const Byte TipPosition = 0x46;

        //archive

        public const Byte VolumeSaved1Month = 0x70;
        public const Byte VolumeSaved2Months = 0x71;
        public const Byte VolumeSaved3Months = 0x72;
        public const Byte VolumeSaved4Months = 0x73;
        public const Byte VolumeSaved5Months = 0x74;
        public const Byte VolumeSaved6Months = 0x75;
        public const Byte VolumeSaved7Months = 0x76;
        public const Byte VolumeSaved8Months = 0x77;
        public const Byte VolumeSaved9Months = 0x78;
        public const Byte VolumeSaved10Months = 0x79;
        public const Byte VolumeSaved11Months = 0x7A;
        public const Byte VolumeSaved12Months = 0x7B;
        public const Byte VolumeSaved13Months = 0x7C;
        public const Byte VolumeSaved14Months = 0x7D;
        public const Byte VolumeSaved15Months = 0x7E;
        public const Byte VolumeSaved16Months = 0x7F;

        #endregion

        #region Zdarzenia

        /// <summary>
        /// Event codes run from 0x80 to 0x8F with 0x8D absent, and 0x8D is one of the codes Device
        /// lists as unsupported.
        /// </summary>
        public const Byte MagneticFieldEvent = 0x80;
        public const Byte StrongLightingEvent = 0x81;
        public const Byte DeviceRemovedEvent = 0x82;
        public const Byte NoFlowEvent = 0x83;
        public const Byte MinFlowEvent = 0x84;
        public const Byte MaxFlowEvent = 0x85;
        public const Byte ReverseFlowEvent = 0x86;
        public const Byte WaterLeakageEvent = 0x87;
        public const Byte ProcessorResetEvent = 0x88;
        public const Byte ErrorTipEvent = 0x89;
        public const Byte LowBatteryVoltageEvent = 0x8A;
        public const Byte WorkingTimeExceedBatteryLifeEvent = 0x8B;
        public const Byte BatteryPowerOverflowEvent = 0x8C;           
        public const Byte AccessErrorEvent = 0x8E;
        public const Byte InstructionExecutedEvent = 0x8F;

        #endregion

        #region Parametry

        /// <summary>
        /// Parameter codes run from 0xA0 to 0xB6 with 0xAE absent. GetParameterMeterFabricalNumber
        /// reads the register at this first code.
        /// </summary>
        public const Byte CfgManufacturerNumber = 0xA0;
        public const Byte CfgVolume = 0xA1;
        public const Byte CfgDayOfLogin = 0xA2;
        public const Byte CfgClock = 0xA3;
        public const Byte CfgAutoreset = 0xA4;
        public const Byte CfgStrongLightingEventThreshold = 0xA5;
        public const Byte CfgNoFlowEventThreshold = 0xA6;
        public const Byte CfgMinFlowEventThreshold = 0xA7;
        public const Byte CfgMaxFlowEventThreshold = 0xA8;
        public const Byte CfgReverseFlowEventThreshold = 0xA9;
        public const Byte CfgWaterLeakEventThreshold = 0xAA;
        public const Byte CfgLowBatteryVoltageThreshold = 0xAB;
        public const Byte CfgWorkingTimeExceedBatteryLifeEventThreshold = 0xAC;
        public const Byte CfgBatteryPowerOverflowEventThreshold = 0xAD;
        public const Byte CfgAccessErrorEventThreshold = 0xAF;
        public const Byte CfgPeriod = 0xB0;
        public const Byte CfgSchedule = 0xB1;
        public const Byte CfgAesKey = 0xB2;
        public const Byte CfgDiagnostic = 0xB3;
        public const Byte CfgEvents = 0xB4;
        public const Byte CfgRegisters = 0xB5;
        public const Byte CfgCalibration = 0xB6;
	    /// <summary>
	    /// This code is defined here and is also listed as unsupported in
	    /// Device.UnsupportedRegisters.
	    /// </summary>
	    public const Byte CfgRangesOfDetectors = 0xB8;

        #endregion

        #region EEPROM

        /// <summary>
        /// The EEPROM group covers 0xF0 to 0xF3.
        /// </summary>
        public const Byte EeReset = 0xF0;
        public const Byte EeBootloader = 0xF1;  
        public const Byte EeBatteryEnergy = 0xF2;   
        public const Byte EeFrequency = 0xF3;       
        public const Byte DeviceEvents = 0xFD;      
        /// <summary>
        /// GetDeviceDateTime looks up the device clock under this code.
        /// </summary>
        public const Byte Clock = 0xFE;

        #endregion
    }

    #endregion
}
