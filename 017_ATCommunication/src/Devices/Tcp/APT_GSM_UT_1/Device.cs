/*
 * Models one APT_GSM_UT_1 terminal. It decodes incoming response frames into a register
 * collection, and later turns those registers into instant reads, hourly logged reads and alarm
 * details. Frames arrive through OnNet0FrameReceived2 or OnDecode and pass through the Decode
 * overloads, which either merge read registers into this.Registers or feed the samples buffer;
 * WFrames set the identity properties directly. The read and event builders only query
 * this.Registers, so their output reflects whatever has been decoded so far. Pin configuration
 * ties the builders together, because paths "1.1" to "4.1", pulse directions and event mapping all
 * depend on it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.APT_GSM_UT_1;
using AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses;
using AT.Communication.Protocols.Frames;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Reads;
using AT.Communication.Protocols.St1.Commands.Requests;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using DateTime = System.DateTime;
using DeviceModel = AT.Models.Devices.Models.AptGsmUt1;
using DeviceTypes = AT.Models.Devices.Types;
using EventTypes = AT.Models.Events.Types;
using Frame = AT.Communication.Protocols.APT_GSM_UT_1.Frame;
using PinStates = AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.PinStates;
using SampleBufferConfig = AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.SampleBufferConfig;
using SamplesBuffer = AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.SamplesBuffer;
using St1Frame = AT.Communication.Protocols.St1.Frame;
using St1ProtocolTypes = AT.Communication.Protocols.St1.ProtocolTypes;
using TransmissionClockPeriod = AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums.TransmissionClockPeriod;
using Types = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1
{
    /// <summary>
    /// Identity values (Hw, Sw, Ts, SerialNumber, Rssi, Lac, Cid) come from WFrames in
    /// DecodeWFrame. Measurement, configuration and event values are read from this.Registers,
    /// which the Decode overloads update. None of the read builders talk to the device; they only
    /// reflect registers already decoded. Calling them before any response has arrived therefore
    /// yields empty or null results.
    /// </summary>
    public class Device : TerminalDeviceBase
    {
        /// <summary>
        /// Hardware version byte. It starts at 2 and only DecodeWFrame overwrites it, because Hw
        /// exposes no setter.
        /// </summary>
        private byte _hw = (byte) 2;
        /// <summary>
        /// Software version byte backing Sw. It starts at 1 and is replaced by DecodeWFrame or by
        /// any caller through the Sw setter.
        /// </summary>
        private byte _sw = 1;
        /// <summary>
        /// Byte taken from offset 16 of a WFrame; it stays 0 until one is decoded.
        /// </summary>
        private byte _ts = 0;

        /// <summary>
        /// Typed view of the base model. The getter casts, so it throws InvalidCastException if the
        /// base model was set to another model type.
        /// </summary>
        public DeviceModel Model
        {
            get { return (DeviceModel) base.Model; }
            set { base.Model = value; }
        }

        /// <summary>
        /// Fixed at 60 seconds for this device type, whatever the model or registers hold.
        /// </summary>
        public override TimeSpan DefaultSynchronizationThreshold
        {
            get { return TimeSpan.FromSeconds(60); }
        }

        public override DeviceTypes Type
        {
            get { return DeviceTypes.AptGsmUt1; }
        }

        public override byte Hw
        {
            get { return this._hw; }
        }

        public override byte Sw
        {
            get { return this._sw; }
            set { this._sw = value; }
        }

        public byte Ts
        {
            get { return this._ts; }
            set { this._ts = value; }
        }

        /// <summary>
        /// Set from bytes 12 to 15 of a WFrame. DeviceNumber is set to its invariant decimal string
        /// at the same time.
        /// </summary>
        public uint SerialNumber { get; set; }

        /// <summary>
        /// Filled by reinterpreting WFrame byte 17 as signed, so a raw byte of 0xB5 becomes -75.
        /// </summary>
        public sbyte Rssi { get; set; }

        public ushort Lac { get; set; }

        /// <summary>
        /// Filled from WFrame bytes 20 and 21 through ToUInt16, so the value never exceeds 65535
        /// even though the property is uint.
        /// </summary>
        public uint Cid { get; set; }

        /// <summary>
        /// Passes the data source and transaction timeout to the base together with the fixed name
        /// "APT_GSM_UT_1"; nothing is read from the device at construction.
        /// </summary>
        public Device(IDataSource tcpDataSource, TimeSpan transactionTimeout)
            : base(tcpDataSource, transactionTimeout, "APT_GSM_UT_1")
        {
        }

        /// <summary>
        /// Null in this class; derived device classes can override it to supply their own set.
        /// </summary>
        protected virtual UnsupportedRegisters UnsupportedRegisters
        {
            get { return null; }
        }

        /// <summary>
        /// Applies one decoded response to the register set. Every exception raised here, including
        /// the argument checks just below, is caught at the end and stored in Error instead of
        /// propagating, so callers must inspect Error afterwards. Response code 34 merges the
        /// returned registers, code 36 feeds the samples buffer, and any other code only goes
        /// through the status check.
        /// </summary>
        public void Decode(CommandDataResponse<byte, byte> response)
        {
            try
            {
                if (response == null)
                    throw new ArgumentNullException(nameof(response));
                if (!response.IsResponse)
                    throw new ArgumentException("response isn't response");
                var code = response.Code;
                switch (code)
                {
                    // The response is cast to ReadRegisters. A response with this code but another
                    // runtime type throws InvalidCastException, which ends up in Error.
                    case 34:
                        var readRegisters = (ReadRegisters)response;
                        if (readRegisters.Registers != null)
                        {
                            // Each returned register replaces, in place, the entry with the same
                            // Number. A register whose number is not already in the collection is
                            // dropped, so this never grows the collection; only existing slots are
                            // replaced.
                            foreach (var register in readRegisters.Registers)
                            {
                                // The loop does not stop at the first match, so two entries with
                                // the same number would both be replaced by the same register
                                // object.
                                for (var index = 0; index < this.Registers.Registers.Count; ++index)
                                {
                                    if (this.Registers.Registers[index].Number ==
                                        register.Number)
                                        this.Registers.Registers[index] = register;
                                }
                            }
                        }

                        // The error check runs after the merge. Registers that did arrive are
                        // therefore kept even when the response also carries an error, and the
                        // thrown exception then goes to Error.
                        if (readRegisters.HasError)
                            throw readRegisters.Exception;
                        break;
                    // Unlike code 34, this path creates the samples-buffer register on demand and
                    // lets it decode the raw EncodedData itself.
                    case 36:
                        ((SamplesBuffer) this.Registers.GetOrCreateRegister(RegisterCodes.SamplesBuffer))
                            .Decode(response.EncodedData);
                        break;
                }

                // A non-zero status becomes an exception only after the data has already been
                // applied. For example, code 34 with status 5 gives "Response 0x22 has status:
                // 0x05( ... )", with the StatusCodes name inside the parentheses.
                if (response.StatusCode != (byte) 0)
                    throw new Exception(string.Format("Response 0x{0:X2} has status:  0x{1:X2}( {2} )",
                        code, response.StatusCode,
                        (StatusCodes) response.StatusCode));
            }
            catch (Exception ex)
            {
                // Failures are recorded here instead of being thrown to the caller that delivered
                // the frame.
                this.Error = ex;
            }
        }

        /// <summary>
        /// Entry point for frames delivered over the Net0 layer. The payload is reparsed as an
        /// APT_GSM_UT_1 frame and sent through the frame overload of Decode.
        /// </summary>
        protected override void OnNet0FrameReceived2(Protocols.Net0.Frame frame)
        {
            var aptGsmUt1Frame = new Frame(frame.Data);
            this.Decode(aptGsmUt1Frame);
        }

        /// <summary>
        /// Validates the frame before unwrapping it. These argument exceptions reach the caller,
        /// because they are thrown before the try block of the response overload is entered.
        /// </summary>
        public void Decode(Frame aptGsmUt1Frame)
        {
            if (aptGsmUt1Frame == null)
                throw new ArgumentNullException(nameof(aptGsmUt1Frame));
            if (!aptGsmUt1Frame.IsResponse)
                throw new ArgumentException("frame isn't response");
            // The cast assumes the frame's command data is a CommandDataResponse<byte, byte>; any
            // other type throws InvalidCastException here, outside the catch.
            this.Decode((CommandDataResponse<byte, byte>) aptGsmUt1Frame.CommandData);
        }

        /// <summary>
        /// Parses the 22-byte identity payload of a WFrame. Byte 0 is the hardware version, byte 1
        /// the software version, bytes 2 to 11 the SIM card number in BCD, bytes 12 to 15 the
        /// serial number, byte 16 Ts, byte 17 RSSI, bytes 18 and 19 LAC, and bytes 20 and 21 Cid. A
        /// wrong protocol type, command type or data length throws before any field changes.
        /// </summary>
        protected override void DecodeWFrame(St1Frame frameSt1)
        {
            if (frameSt1 == null)
                throw new ArgumentNullException(nameof(frameSt1));
            if (frameSt1.ProtocolType != St1ProtocolTypes.AptGsmUt1)
                throw new ArgumentException("Invalid St1Frame protocol type.");
            var commandData = frameSt1.CommandData as ProtCmdWframe;
            if (commandData == null)
                throw new ArgumentException("St1Frame is not WFrame.");
            if (commandData.Data == null)
                throw new ArgumentException("St1Frame doesn't contain any data.");
            // The check demands exactly 22 bytes, so longer payloads are rejected too.
            if (commandData.Data.Length != 22)
                throw new ArgumentException("St1Frame data isn't long enough.");
            // Fields are written one after another with no rollback. An exception in a later
            // conversion would leave the earlier fields already updated.
            this._hw = commandData.Data[0];
            this.Sw = commandData.Data[1];
            // Ten BCD bytes from offset 2 are converted with stop-byte handling, and the resulting
            // number is stored as an invariant-culture string.
            this.SimCardNumber = Bcd.BcdToDecimalWithStopByte(commandData.Data, 2, 10, true).ToString(CultureInfo.InvariantCulture);
            this.SerialNumber = BitConverterExtension.ToUInt32(commandData.Data, 12, false);
            // DeviceNumber mirrors SerialNumber as text; for example, serial 123456 becomes
            // "123456".
            this.DeviceNumber = this.SerialNumber.ToString(CultureInfo.InvariantCulture);
            this.Ts = commandData.Data[16];
            this.Rssi = (sbyte) commandData.Data[17];
            this.Lac = BitConverterExtension.ToUInt16(commandData.Data, 18, false);
            this.Cid = BitConverterExtension.ToUInt16(commandData.Data, 20, false);
        }

        /// <summary>
        /// Builds the device clock from the Rtc register, passing the full value plus its time of
        /// day. It returns null when Rtc has not been read, so callers must handle a missing clock.
        /// </summary>
        protected override DeviceDateAndTime OnGetDeviceDateTime()
        {
            var registerWithValue = (Rtc) this.Registers.GetReadRegister(RegisterCodes.Rtc);
            if (registerWithValue != null)
                return new DeviceDateAndTime(
                    new DateTime?(registerWithValue.Value),
                    new TimeSpan?(registerWithValue.Value.TimeOfDay));
            return null;
        }

        /// <summary>
        /// Each call returns a new RegistersCollection instance.
        /// </summary>
        protected override AT.Communication.Registers.RegistersCollection GetRegisters()
        {
            return new RegistersCollection();
        }

        /// <summary>
        /// Gathers the values of the four counter-interface registers in order 0 to 3. Registers
        /// not yet read, or read with a null value, are skipped. The list therefore holds 0 to 4
        /// items, and a list position is not an interface number; callers match on InterfaceNumber
        /// instead.
        /// </summary>
        public List<CounterInterface> GetCounterInterfaces()
        {
            var counterInterfaceList = new List<CounterInterface>();
            foreach (var number in new byte[4] {RegisterCodes.CounterInterface0, RegisterCodes.CounterInterface1, RegisterCodes.CounterInterface2, RegisterCodes.CounterInterface3})
            {
                var readRegister = (RegisterCounterInterface) this.Registers.GetReadRegister(number);
                if (readRegister != null && readRegister.Value != null)
                    counterInterfaceList.Add(readRegister.Value);
            }

            return counterInterfaceList;
        }

        /// <summary>
        /// Same pattern as GetCounterInterfaces, for the four configuration registers. Results are
        /// matched to interfaces by InterfaceNumber, and the pulse weights used in reads come from
        /// here.
        /// </summary>
        private List<CounterInterfaceConfig> GetCounterInterfacesConfigs()
        {
            var counterInterfaceList = new List<CounterInterfaceConfig>();
            foreach (var number in new byte[4] {RegisterCodes.CounterInterface0Config, RegisterCodes.CounterInterface1Config, RegisterCodes.CounterInterface2Config, RegisterCodes.CounterInterface3Config})
            {
                var readRegister = (RegisterCounterInterfaceConfig) this.Registers.GetReadRegister(number);
                if (readRegister != null && readRegister.Value != null)
                    counterInterfaceList.Add(readRegister.Value);
            }

            return counterInterfaceList;
        }

        /// <summary>
        /// Returns the pin configuration array, or null when PinConfig has not been read. While
        /// this is null, the measurement, logged-read and pin-based event builders produce no
        /// pin-related output.
        /// </summary>
        public PinConfiguration[] GetPinCofigs()
        {
            var registerWithValue = (PinConfig) this.Registers.GetReadRegister(RegisterCodes.PinConfig);
            if (registerWithValue == null)
                return null;
            return registerWithValue.Value;
        }

        /// <summary>
        /// Always returns four slots, one per pin number 0 to 3. A slot is null when that pin's
        /// event-properties register has not been read. OnGetEventsDetails indexes this array by
        /// PinNumber.
        /// </summary>
        private PinEventPropertiesBase[] PinEventProperties()
        {
            return new PinEventPropertiesBase[4]
            {
                (PinEventPropertiesBase) this.Registers.GetReadRegister(RegisterCodes.PinEventProperties0),
                (PinEventPropertiesBase) this.Registers.GetReadRegister(RegisterCodes.PinEventProperties1),
                (PinEventPropertiesBase) this.Registers.GetReadRegister(RegisterCodes.PinEventProperties2),
                (PinEventPropertiesBase) this.Registers.GetReadRegister(RegisterCodes.PinEventProperties3)
            };
        }

        /// <summary>
        /// Ongoing per-interface events, or null when the register is unread. Each entry carries
        /// its own InterfaceNumber, which callers use for matching.
        /// </summary>
        private InterfacesEvents[] GetInterfacesOngoingEvents()
        {
            var registerWithValue = (InterfacesOngoingEvents) this.Registers.GetReadRegister(RegisterCodes.InterfacesOngoingEvents);
            if (registerWithValue == null)
                return null;
            return registerWithValue.Value;
        }

        /// <summary>
        /// Stored counterpart of GetInterfacesOngoingEvents; null when unread.
        /// </summary>
        private InterfacesEvents[] GetInterfacesStoredEvents()
        {
            var registerWithValue = (InterfacesStoredEvents) this.Registers.GetReadRegister(RegisterCodes.InterfacesStoredEvents);
            if (registerWithValue == null)
                return null;
            return registerWithValue.Value;
        }

        /// <summary>
        /// Device-level ongoing events, or null when unread. GetDevicesStoredEvents below is the
        /// stored counterpart.
        /// </summary>
        private DeviceEvents GetDevicesOngoingEvents()
        {
            var registerWithValue = (DeviceOngoingEvents) this.Registers.GetReadRegister(RegisterCodes.DeviceOngoingEvents);
            if (registerWithValue == null)
                return null;
            return registerWithValue.Value;
        }

        private DeviceEvents GetDevicesStoredEvents()
        {
            var registerWithValue = (DeviceStoredEvents) this.Registers.GetReadRegister(RegisterCodes.DeviceStoredEvents);
            if (registerWithValue == null)
                return null;
            return registerWithValue.Value;
        }

        /// <summary>
        /// Maps an interface number to the parameter path used throughout this class: 0 gives "1.1"
        /// and 2 gives "3.1". Values above 3 throw ArgumentOutOfRangeException, which propagates
        /// out of every builder that calls this.
        /// </summary>
        private static string GetPath(byte pinNumber)
        {
            switch (pinNumber)
            {
                case 0:
                    return "1.1";
                case 1:
                    return "2.1";
                case 2:
                    return "3.1";
                case 3:
                    return "4.1";
                default:
                    throw new ArgumentOutOfRangeException(nameof(pinNumber));
            }
        }

        /// <summary>
        /// An instant read is the measurement parameters followed by the non-measurement
        /// parameters, stamped with readDate. Either list may be empty; the read is still created,
        /// carrying fewer or no parameters.
        /// </summary>
        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            var parameterBaseList = new List<ParameterBase>();
            parameterBaseList.AddRange(this.GetMeasurementParameters());
            parameterBaseList.AddRange(this.GetNonMeasurementParameters());
            return new ReadData(readDate, ReadTypes.Instant, parameterBaseList, true);
        }

        /// <summary>
        /// Builds instant counter parameters for each counter interface that has been read. The
        /// interface needs at most one measurement pin per pulse type (forward, reverse, balance)
        /// in PinConfig. Interfaces with two pins of one type, or with no pins of any type, are
        /// skipped. Counter values come from the counter-interface register and pulse weights from
        /// the matching configuration register.
        /// </summary>
        private IEnumerable<ParameterBase> GetMeasurementParameters()
        {
            var parameterBaseList = new List<ParameterBase>();
            var pinCofigs = this.GetPinCofigs();
            // Without pin configuration nothing is known about pin types, so no measurement
            // parameters are produced even if counters were read.
            if (pinCofigs != null)
            {
                var counterInterfaces = this.GetCounterInterfaces();
                var counterInterfacesConfigs = this.GetCounterInterfacesConfigs();
                // Iteration is over counter registers that have been read. An interface whose
                // counter register is unread yields nothing, even when pins are configured for it.
                foreach (var counterInterfase in counterInterfaces)
                {
                    // The three filters differ only in PinType. Each keeps measurement-input pins
                    // bound to the current interface, so all matching pins share one
                    // InterfaceNumber and hence one path.
                    var forwardPulsePins = pinCofigs.Where((Func<PinConfiguration, bool>) (e =>
                    {
                        if (e.IsMeasurementInput && e.PinType == PinTypes.ForwardPulse)
                            return e.InterfaceNumber == counterInterfase.InterfaceNumber;
                        return false;
                    })).ToArray();
                    var reversePulsePins = pinCofigs.Where((Func<PinConfiguration, bool>) (e =>
                    {
                        if (e.IsMeasurementInput && e.PinType == PinTypes.ReversePulse)
                            return e.InterfaceNumber == counterInterfase.InterfaceNumber;
                        return false;
                    })).ToArray();
                    var balancePulsePins = pinCofigs.Where((Func<PinConfiguration, bool>) (e =>
                    {
                        if (e.IsMeasurementInput && e.PinType == PinTypes.BalancePulse)
                            return e.InterfaceNumber == counterInterfase.InterfaceNumber;
                        return false;
                    })).ToArray();
                    // An interface with duplicated pins of any one type yields no parameters at
                    // all, not even for the types that are not duplicated.
                    if (forwardPulsePins.Length <= 1 && reversePulsePins.Length <= 1 && balancePulsePins.Length <= 1)
                    {
                        // The helper returns null for an empty array, and the check above has
                        // already ruled out arrays of two or more.
                        var forwardPulse = SingleOrDefault(forwardPulsePins);
                        var reversePulse = SingleOrDefault(reversePulsePins);
                        var balancePulse = SingleOrDefault(balancePulsePins);
                        if (forwardPulse != null || reversePulse != null || balancePulse != null)
                        {
                            var forwardPath = forwardPulse != null ? GetPath(forwardPulse.InterfaceNumber) : null;
                            var reversePath = reversePulse != null ? GetPath(reversePulse.InterfaceNumber) : null;
                            string balancePulsePath = balancePulse != null ? GetPath(balancePulse.InterfaceNumber) : null;
                            // The balanced path is the balance pin's path, or the forward path
                            // when both forward and reverse pins exist. Because every pin here
                            // shares the interface, all non-null paths are the same string, for
                            // example "2.1" for interface 1.
                            var balancedPath = balancePulsePath ?? (forwardPath != null && reversePath != null ? forwardPath : null);
                            // The pulse weight is taken only when exactly one config matches this
                            // interface. With none or several it stays null and no
                            // PulseWeight is emitted.
                            var pulseWeight =
                                (decimal?)
                                SingleOrDefault(counterInterfacesConfigs,
                                    (Func<CounterInterfaceConfig, bool>) (e =>
                                        e.InterfaceNumber == counterInterfase.InterfaceNumber))
                                    ?.Pulse;
                            // Counters are cast to int. Each stays null when its pin is absent,
                            // and that later decides which parameters are emitted.
                            var forwardCounter = forwardPulse != null && forwardPath != null
                                ? new int?((int) counterInterfase.CounterForward)
                                : new int?();
                            var reverseCounter = reversePulse != null && reversePath != null
                                ? new int?((int) counterInterfase.CounterReverse)
                                : new int?();
                            // A balanced counter exists in two cases: a balance pin is configured,
                            // or both forward and reverse pins are configured. Forward and reverse
                            // pins alone give CounterBalanced; a forward pin alone gives null.
                            var balancedCounter = !(balancePulse == null || balancedPath == null)
                                ? new int?(counterInterfase.CounterBalanced)
                                : !forwardCounter.HasValue || !reverseCounter.HasValue
                                    ? new int?()
                                    : new int?(counterInterfase.CounterBalanced);
                            // For each direction present, the counter, the pin's
                            // DefaultConfiguration bit and, when known, the pulse weight are added
                            // on that direction's path. For example, interface 1 with only a
                            // forward pin and a configured pulse of 10 gives PulsesForward,
                            // InstantCounterConfiguration and PulseWeight 10, all on "2.1".
                            if (forwardCounter.HasValue)
                            {
                                parameterBaseList.Add(new Numeric(Types.PulsesForward,
                                    forwardCounter.Value, forwardPath));
                                parameterBaseList.Add(new Bit(Types.InstantCounterConfiguration,
                                    forwardPulse.DefaultConfiguration, forwardPath));
                                if (pulseWeight.HasValue)
                                    parameterBaseList.Add(new Numeric(Types.PulseWeight,
                                        pulseWeight.Value, forwardPath));
                            }

                            if (reverseCounter.HasValue)
                            {
                                parameterBaseList.Add(new Numeric(Types.ReversePulses,
                                    reverseCounter.Value, reversePath));
                                parameterBaseList.Add(new Bit(Types.InstantCounterConfiguration,
                                    reversePulse.DefaultConfiguration, reversePath));
                                if (pulseWeight.HasValue)
                                    parameterBaseList.Add(new Numeric(Types.PulseWeight,
                                        pulseWeight.Value, reversePath));
                            }

                            // With forward and reverse pins but no balance pin, no Pulses or
                            // configuration entry is added here. PulseWeight is still added on
                            // balancedPath, so the weight appears once per emitted direction and
                            // once more in this block.
                            if (balancedCounter.HasValue)
                            {
                                if (balancePulse != null)
                                {
                                    parameterBaseList.Add(new Numeric(Types.Pulses,
                                        balancedCounter.Value, balancedPath));
                                    parameterBaseList.Add(new Bit(Types.InstantCounterConfiguration,
                                        balancePulse.DefaultConfiguration, balancedPath));
                                }

                                if (pulseWeight.HasValue)
                                    parameterBaseList.Add(new Numeric(Types.PulseWeight,
                                        pulseWeight.Value, balancedPath));
                            }
                        }
                    }
                }
            }

            return parameterBaseList;
        }

        /// <summary>
        /// Maps a non-measurement pin's interface number 0 to 3 onto ExternalEvent1 to
        /// ExternalEvent4. Other values throw IndexOutOfRangeException, which escapes
        /// GetNonMeasurementParameters.
        /// </summary>
        private EventTypes GetExternalEventType(byte pinNumber)
        {
            switch (pinNumber)
            {
                case 0:
                    return EventTypes.ExternalEvent1;
                case 1:
                    return EventTypes.ExternalEvent2;
                case 2:
                    return EventTypes.ExternalEvent3;
                case 3:
                    return EventTypes.ExternalEvent4;
                default:
                    throw new IndexOutOfRangeException("PinNumber is out of range <0, 3>");
            }
        }

        /// <summary>
        /// Converts the transmission clock enumeration to a fixed TimeSpan. Hour and day periods
        /// map directly, and any value not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private TimeSpan ConvertTransmissionClockPeriodToTimespan(TransmissionClockPeriod period)
        {
            switch (period)
            {
                case TransmissionClockPeriod.Period1Hour:
                    return TimeSpan.FromHours(1);
                case TransmissionClockPeriod.Period2Hours:
                    return TimeSpan.FromHours(2);
                case TransmissionClockPeriod.Period4Hours:
                    return TimeSpan.FromHours(4);
                case TransmissionClockPeriod.Period6Hours:
                    return TimeSpan.FromHours(6);
                case TransmissionClockPeriod.Period8Hours:
                    return TimeSpan.FromHours(8);
                case TransmissionClockPeriod.Period12Hours:
                    return TimeSpan.FromHours(12);
                case TransmissionClockPeriod.Period24Hours:
                    return TimeSpan.FromHours(24);
                case TransmissionClockPeriod.Period2Days:
                    return TimeSpan.FromDays(2);
                case TransmissionClockPeriod.Period3Days:
                    return TimeSpan.FromDays(3);
                case TransmissionClockPeriod.Period4Days:
                    return TimeSpan.FromDays(4);
                case TransmissionClockPeriod.Period5Days:
                    return TimeSpan.FromDays(5);
                case TransmissionClockPeriod.Period6Days:
                    return TimeSpan.FromDays(6);
                case TransmissionClockPeriod.Period7Days:
                    return TimeSpan.FromDays(7);
                case TransmissionClockPeriod.Period10Days:
                    return TimeSpan.FromDays(10);
                // Both month-based periods become a fixed 30 days, so the TransmissionPeriod
                // parameter cannot tell the first-day setting from the last-day setting.
                case TransmissionClockPeriod.PeriodFirstDayOfMonth:
                    return TimeSpan.FromDays(30);
                case TransmissionClockPeriod.PeriodLastDayOfMonth:
                    return TimeSpan.FromDays(30);
                default:
                    throw new ArgumentOutOfRangeException(nameof(period));
            }
        }

        /// <summary>
        /// Converts the measuring clock enumeration to a duration between 10 seconds and 24 hours.
        /// Any value not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private TimeSpan ConvertMeasuringClockPeriodToTimespan(MeasuringClockPeriod period)
        {
            switch (period)
            {
                case MeasuringClockPeriod.Period10Sec:
                    return TimeSpan.FromSeconds(10);
                case MeasuringClockPeriod.Period30Sec:
                    return TimeSpan.FromSeconds(30);
                case MeasuringClockPeriod.Period1Min:
                    return TimeSpan.FromMinutes(1);
                case MeasuringClockPeriod.Period2Min:
                    return TimeSpan.FromMinutes(2);
                case MeasuringClockPeriod.Period5Min:
                    return TimeSpan.FromMinutes(5);
                case MeasuringClockPeriod.Period10Min:
                    return TimeSpan.FromMinutes(10);
                case MeasuringClockPeriod.Period15Min:
                    return TimeSpan.FromMinutes(15);
                case MeasuringClockPeriod.Period20Min:
                    return TimeSpan.FromMinutes(20);
                case MeasuringClockPeriod.Period30Min:
                    return TimeSpan.FromMinutes(30);
                case MeasuringClockPeriod.Period1Hour:
                    return TimeSpan.FromHours(1);
                case MeasuringClockPeriod.Period2Hours:
                    return TimeSpan.FromHours(2);
                case MeasuringClockPeriod.Period4Hours:
                    return TimeSpan.FromHours(4);
                case MeasuringClockPeriod.Period6Hours:
                    return TimeSpan.FromHours(6);
                case MeasuringClockPeriod.Period8Hours:
                    return TimeSpan.FromHours(8);
                case MeasuringClockPeriod.Period12Hours:
                    return TimeSpan.FromHours(12);
                case MeasuringClockPeriod.Period24Hours:
                    return TimeSpan.FromHours(24);
                default:
                    throw new ArgumentOutOfRangeException(nameof(period));
            }
        }

        /// <summary>
        /// Builds event-state and configuration parameters in two passes. The first pass needs pin
        /// configuration: measurement pins give one combined interface event code per path, and
        /// non-measurement pins give a state from 0 to 3 for their external event. The second pass
        /// turns every read register with a known code into its parameters and skips the rest.
        /// </summary>
        private IEnumerable<ParameterBase> GetNonMeasurementParameters()
        {
            var parameterBaseList = new List<ParameterBase>();
            var pinCofigs = this.GetPinCofigs();
            if (pinCofigs != null)
            {
                var interfacesOngoingEvents = this.GetInterfacesOngoingEvents();
                var interfacesStoredEvents = this.GetInterfacesStoredEvents();
                var devicesOngoingEvents = this.GetDevicesOngoingEvents();
                var devicesStoredEvents = this.GetDevicesStoredEvents();
                // Holds one combined code per path, so several measurement pins on the same
                // interface produce a single ExternalEventType parameter, merged by bitwise OR.
                var dictionary = new Dictionary<string, uint>();
                foreach (var pinConfig in pinCofigs)
                {
                    if (pinConfig.IsMeasurementInput)
                    {
                        // Both the ongoing and the stored register must be read. With only one of
                        // them, measurement pins contribute no event code.
                        if (interfacesOngoingEvents != null && interfacesStoredEvents != null)
                        {
                            // Ongoing codes fill the upper 16 bits and stored codes the lower 16.
                            // For example, ongoing 0x0003 and stored 0x0001 give 0x00030001.
                            var currentEventsCode = 0U;
                            foreach (var interfacesEvents in ((IEnumerable<InterfacesEvents>) interfacesOngoingEvents)
                                .Where((Func<InterfacesEvents, bool>) (e =>
                                    e.InterfaceNumber == pinConfig.InterfaceNumber)))
                                currentEventsCode |= (uint) interfacesEvents.EventsCode << 16;
                            foreach (var interfacesEvents in ((IEnumerable<InterfacesEvents>) interfacesStoredEvents)
                                .Where((Func<InterfacesEvents, bool>) (e =>
                                    e.InterfaceNumber == pinConfig.InterfaceNumber)))
                                currentEventsCode |= interfacesEvents.EventsCode;
                            // An interface with neither ongoing nor stored events contributes
                            // nothing, so the dictionary only holds paths with some event bit set.
                            if ((int) currentEventsCode != 0)
                            {
                                var path = GetPath(pinConfig.InterfaceNumber);
                                if (dictionary.ContainsKey(path))
                                    dictionary[path] = dictionary[path] | currentEventsCode;
                                else
                                    dictionary.Add(path, currentEventsCode);
                            }
                        }
                    }
                    else if (devicesOngoingEvents != null && devicesStoredEvents != null)
                    {
                        // Non-measurement pins map to ExternalEvent1 to ExternalEvent4 by
                        // interface number. The value is 2 when the event is ongoing, 1 when
                        // stored and 3 when both; 0 is still emitted when neither holds.
                        var deviceEventType = this.GetExternalEventType(pinConfig.InterfaceNumber);
                        var isOngoing = ((IEnumerable<EventTypes>) devicesOngoingEvents.Events).Contains(deviceEventType);
                        var isStored = ((IEnumerable<EventTypes>) devicesStoredEvents.Events).Contains(deviceEventType);
                        var numericValue = (byte) 0;
                        if (isOngoing)
                            numericValue |= 2;
                        if (isStored)
                            numericValue |= 1;
                        var path = GetPath(pinConfig.InterfaceNumber);
                        parameterBaseList.Add(new Numeric(Types.ExternalEventType, numericValue, path));
                    }
                }

                // Merged codes are added after all pins have been processed, so they follow the
                // per-pin entries for non-measurement pins.
                foreach (var keyValuePair in dictionary)
                    parameterBaseList.Add(new Numeric(Types.ExternalEventType, keyValuePair.Value,
                        keyValuePair.Key));
            }

            // Second pass over every read register. Each case ends with continue, so exactly one
            // case is applied per register, and null or not-yet-read registers are ignored.
            foreach (var idRegister in this.Registers.GetReadRegisters())
            {
                if (idRegister != null && idRegister.IsRead)
                {
                    switch (idRegister.Number)
                    {
                        case RegisterCodes.DeviceSoftwareVersion:
                            parameterBaseList.Add(new Numeric(Types.SoftwareVersion,
                                ((DeviceSoftwareVersion) idRegister).Value));
                            continue;
                        case RegisterCodes.DeviceHardwareVersion:
                            parameterBaseList.Add(new Numeric(Types.HardwareVersion,
                                ((DeviceHardwareVersion) idRegister).Value));
                            continue;
                        case RegisterCodes.DeviceSerialNumber:
                            parameterBaseList.Add(new Numeric(Types.DeviceSerialNumber,
                                ((DeviceSerialNumber) idRegister).Value));
                            continue;
                        case RegisterCodes.DeviceCode:
                            parameterBaseList.Add(new Numeric(Types.DeviceCode,
                                ((DeviceCode) idRegister).Value));
                            continue;
                        // Per-interface event lists are also exposed as raw codes. Unlike GetPath,
                        // an interface number outside 0 to 3 gets a null path here instead of
                        // throwing.
                        case RegisterCodes.InterfacesOngoingEvents:
                            var ongoingInterfacesEvents = ((InterfacesEventsBase) idRegister).Value;
                            if (ongoingInterfacesEvents == null)
                                continue;
                            foreach (var interfacesEvents in ongoingInterfacesEvents)
                            {
                                string path = null;
                                switch (interfacesEvents.InterfaceNumber)
                                {
                                    case 0:
                                        path = "1.1";
                                        break;
                                    case 1:
                                        path = "2.1";
                                        break;
                                    case 2:
                                        path = "3.1";
                                        break;
                                    case 3:
                                        path = "4.1";
                                        break;
                                }

                                parameterBaseList.Add(new Numeric(Types.InterfacesOngoingEvents,
                                    interfacesEvents.EventsCode, path));
                            }

                            continue;
                        case RegisterCodes.InterfacesStoredEvents:
                            var storedInterfacesEvents = ((InterfacesEventsBase) idRegister).Value;
                            if (storedInterfacesEvents == null)
                                continue;
                            foreach (var interfacesEvents in storedInterfacesEvents)
                            {
                                string path = null;
                                switch (interfacesEvents.InterfaceNumber)
                                {
                                    case 0:
                                        path = "1.1";
                                        break;
                                    case 1:
                                        path = "2.1";
                                        break;
                                    case 2:
                                        path = "3.1";
                                        break;
                                    case 3:
                                        path = "4.1";
                                        break;
                                }

                                parameterBaseList.Add(new Numeric(Types.InterfacesStoredEvents,
                                    interfacesEvents.EventsCode, path));
                            }

                            continue;
                        case RegisterCodes.DeviceOngoingEvents:
                            var ongoingDevicesEvents = ((DevicesEventsBase) idRegister).Value;
                            if (ongoingDevicesEvents == null)
                                continue;
                            parameterBaseList.Add(new Numeric(Types.DevicesOngoingEvents,
                                ongoingDevicesEvents.EventsCode));
                            continue;
                        case RegisterCodes.DeviceStoredEvents:
                            var storedDevicesEvents = ((DevicesEventsBase) idRegister).Value;
                            if (storedDevicesEvents == null)
                                continue;
                            parameterBaseList.Add(new Numeric(Types.DevicesStoredEvents, storedDevicesEvents.EventsCode));
                            continue;
                        // These codes produce no parameter in this method. PinConfig, the counters
                        // and their configs are consumed by GetMeasurementParameters and
                        // OnGetLoggedReads, and the samples buffer by OnAreLoggedReadsReceived.
                        case RegisterCodes.InterfacesEventTransmissionEnable:
                        case RegisterCodes.InterfacesEventRegistryEnable:
                        case RegisterCodes.DeviceEventTransmissionEnable:
                        case RegisterCodes.DeviceEventRegistryEnable:
                        case RegisterCodes.EventRegistry:
                        case RegisterCodes.PinConfig:
                        case RegisterCodes.CounterInterface0:
                        case RegisterCodes.CounterInterface1:
                        case RegisterCodes.CounterInterface2:
                        case RegisterCodes.CounterInterface3:
                        case RegisterCodes.CounterInterface0Config:
                        case RegisterCodes.CounterInterface1Config:
                        case RegisterCodes.CounterInterface2Config:
                        case RegisterCodes.CounterInterface3Config:
                        case RegisterCodes.SamplesBuffer:
                        case RegisterCodes.DeviceOperationTime:
                        case RegisterCodes.GsmPinCode:
                        case 33:
                        case RegisterCodes.InterfacesEventSmsEnable:
                        case RegisterCodes.DeviceEventSmsEnable:
                        case 55:
                        case 56:
                        case 57:
                        case 58:
                        case 59:
                        case 60:
                        case 61:
                        case 62:
                        case 63:
                        case RegisterCodes.BatteryLowAlarmTresh:
                            continue;
                        // The sample count is tied to the sample buffer's interface. It is emitted
                        // only when SampleBufferConfig is read and a measurement pin exists on
                        // that interface; otherwise the count is dropped.
                        case RegisterCodes.SamplesCount:
                            var registerSampleBufferConfig =
                                (SampleBufferConfig) this.Registers.GetReadRegister(RegisterCodes.SampleBufferConfig);
                            // pinCofigs is the value fetched at the start of the method, so this
                            // case also depends on PinConfig having been read.
                            if (pinCofigs != null && registerSampleBufferConfig != null)
                            {
                                var pinConfiguration =
                                    pinCofigs.FirstOrDefault((Func<PinConfiguration, bool>) (e =>
                                        e.IsMeasurementInput &&
                                        e.InterfaceNumber ==
                                        registerSampleBufferConfig.Value.InterfaceNumber));
                                if (pinConfiguration != null)
                                {
                                    var path = GetPath(pinConfiguration.InterfaceNumber);
                                    parameterBaseList.Add(new Numeric(Types.NumberOfStoredSamples,
                                        ((SamplesCount) idRegister).Value, path));
                                    continue;
                                }

                                continue;
                            }

                            continue;
                        // The Rtc value becomes the DeviceDateTime parameter. OnGetDeviceDateTime
                        // reads the same register for the device clock.
                        case RegisterCodes.Rtc:
                            parameterBaseList.Add(new AT.Models.Parameters.DateTime(Types.DeviceDateTime,
                                ((Rtc) idRegister).Value));
                            continue;
                        // The offset register value is passed straight into a Period parameter
                        // with no conversion.
                        case RegisterCodes.TransmissionClockOffset:
                            var transmissionClockOffset = ((TransmissionClockOffset) idRegister).Value;
                            parameterBaseList.Add(new Period(Types.TransmissionClockOffset, transmissionClockOffset));
                            continue;
                        // Enumeration values become fixed durations through
                        // ConvertTransmissionClockPeriodToTimespan, which throws for values it
                        // does not list.
                        case RegisterCodes.TransmissionClock:
                            var transmissionClockPeriod =
                                ((AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.TransmissionClock) idRegister)
                                .Value;
                            var transmissionPeriod =
                                this.ConvertTransmissionClockPeriodToTimespan(transmissionClockPeriod);
                            parameterBaseList.Add(new Period(Types.TransmissionPeriod, transmissionPeriod));
                            continue;
                        // Measuring clock values map to durations from 10 seconds to 24 hours, and
                        // values not listed throw.
                        case RegisterCodes.MeasuringClock:
                            var measuringClockPeriod =
                                ((AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.MeasuringClock) idRegister)
                                .Value;
                            var measurementPeriod = this.ConvertMeasuringClockPeriodToTimespan(measuringClockPeriod);
                            parameterBaseList.Add(new Period(Types.MeasurementPeriod, measurementPeriod));
                            continue;
                        // Reports whether the sample buffer is on, using the path of its
                        // configured interface. An interface number above 3 makes GetPath throw.
                        case RegisterCodes.SampleBufferConfig:
                            var sampleBufferPath =
                                GetPath(((SampleBufferConfig) idRegister).Value.InterfaceNumber);
                            parameterBaseList.Add(new Bit(Types.IsSampleBufferOn,
                                ((SampleBufferConfig) idRegister).Value.IsEnabled, sampleBufferPath));
                            continue;
                        case RegisterCodes.GprsProgServer:
                            parameterBaseList.Add(new Alphanumeric(Types.SoftwareServerAddress,
                                ((GprsProgServer) idRegister).Value));
                            continue;
                        case RegisterCodes.GprsProgServerPort:
                            parameterBaseList.Add(new Numeric(Types.SoftwareServerPort,
                                ((GprsProgServerPort) idRegister).Value));
                            continue;
                        // Registers 36/38/40 are the addresses and 37/39/41 the ports of servers
                        // 1–3. Index tells the servers apart because they share
                        // the parameter type.
                        case RegisterCodes.GprsServer1:
                            var serverAddress1 = new Alphanumeric(Types.ServerAddress,
                                ((RegisterAsciiStringBase) idRegister).Value);
                            serverAddress1.Index = 1;
                            parameterBaseList.Add(serverAddress1);
                            continue;
                        case RegisterCodes.GprsServer1Port:
                            var serverPort1 = new Numeric(Types.ServerPort,
                                ((RegisterUInt16) idRegister).Value);
                            serverPort1.Index = 1;
                            parameterBaseList.Add(serverPort1);
                            continue;
                        case RegisterCodes.GprsServer2:
                            var serverAddress2 = new Alphanumeric(Types.ServerAddress,
                                ((RegisterAsciiStringBase) idRegister).Value);
                            serverAddress2.Index = 2;
                            parameterBaseList.Add(serverAddress2);
                            continue;
                        case RegisterCodes.GprsServer2Port:
                            var serverPort2 = new Numeric(Types.ServerPort,
                                ((RegisterUInt16) idRegister).Value);
                            serverPort2.Index = 2;
                            parameterBaseList.Add(serverPort2);
                            continue;
                        case RegisterCodes.GprsServer3:
                            var serverAddress3 = new Alphanumeric(Types.ServerAddress,
                                ((RegisterAsciiStringBase) idRegister).Value);
                            serverAddress3.Index = 3;
                            parameterBaseList.Add(serverAddress3);
                            continue;
                        case RegisterCodes.GprsServer3Port:
                            var serverPort3 = new Numeric(Types.ServerPort,
                                ((RegisterUInt16) idRegister).Value);
                            serverPort3.Index = 3;
                            parameterBaseList.Add(serverPort3);
                            continue;
                        case RegisterCodes.GprsApnName:
                            parameterBaseList.Add(new Alphanumeric(Types.ApnName,
                                ((GprsApnName) idRegister).Value));
                            continue;
                        case RegisterCodes.GprsApnUsername:
                            parameterBaseList.Add(new Alphanumeric(Types.ApnUserName,
                                ((GprsApnUsername) idRegister).Value));
                            continue;
                        case RegisterCodes.GprsApnPassword:
                            parameterBaseList.Add(new Alphanumeric(Types.ApnPassword,
                                ((GprsApnPassword) idRegister).Value));
                            continue;
                        // The register value is taken as whole seconds, so 30 becomes a 30-second
                        // ConnectionTimeout.
                        case RegisterCodes.GprsTransmissionTimeout:
                            var connectionTimeout =
                                TimeSpan.FromSeconds(
                                    ((GprsTransmissionTimeout) idRegister).Value);
                            parameterBaseList.Add(new Period(Types.ConnectionTimeout, connectionTimeout));
                            continue;
                        // One modem status register expands into twelve parameters, with units
                        // attached where known: modem voltage in millivolts, RSSI in dBm and data
                        // counters in bytes. The connection state is reported as its ToString
                        // text.
                        case RegisterCodes.ModemStatusStruct:
                            var modemMonitoring =
                                ((AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.ModemStatusStruct) idRegister)
                                .Value;
                            parameterBaseList.Add(new Numeric(Types.ImeiNumber,
                                modemMonitoring.Imei));
                            parameterBaseList.Add(new Numeric(Types.IccidNumber,
                                modemMonitoring.Iccid));
                            parameterBaseList.Add(new Alphanumeric(Types.ConnectionState,
                                modemMonitoring.ConnectionState.ToString()));
                            parameterBaseList.Add(new Numeric(Types.ServerNumber,
                                (decimal) modemMonitoring.ServerNumber));
                            parameterBaseList.Add(new Numeric(Types.ModemVoltage,
                                modemMonitoring.ModemVoltage, SiPrefixes.Mili, Units.V));
                            parameterBaseList.Add(new Numeric(Types.Rssi, modemMonitoring.Rssi,
                                SiPrefixes.NoPrefix, Units.dBm));
                            parameterBaseList.Add(new Numeric(Types.RxQuality,
                                modemMonitoring.RxQual));
                            parameterBaseList.Add(new Numeric(Types.LacNumber, modemMonitoring.Lac));
                            parameterBaseList.Add(new Numeric(Types.CidNumber,
                                modemMonitoring.Cid));
                            parameterBaseList.Add(new Numeric(Types.TransmissionCause,
                                (decimal) modemMonitoring.TransmissionCause));
                            parameterBaseList.Add(new Numeric(Types.AmountOfDataSent,
                                modemMonitoring.BytesSent, SiPrefixes.NoPrefix, Units.bytes));
                            parameterBaseList.Add(new Numeric(Types.AmountOfDataReceived,
                                modemMonitoring.BytesReceived, SiPrefixes.NoPrefix, Units.bytes));
                            continue;
                        // The four transmission counters become four separate numeric parameters
                        // with no path.
                        case RegisterCodes.TransmissionCountersStruct:
                            var transmissionCountersStruct =
                                ((AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.TransmissionCountersStruct) idRegister)
                                .Value;
                            parameterBaseList.Add(new Numeric(Types.NumberOfForcedTransmissions,
                                transmissionCountersStruct.NumberOfForcedTransmissions));
                            parameterBaseList.Add(new Numeric(Types.NumberOfFailedTransmissions,
                                transmissionCountersStruct.NumberOfFailedTransmissions));
                            parameterBaseList.Add(new Numeric(Types.NumberOfSmsSent,
                                transmissionCountersStruct.NumberOfSmsSent));
                            parameterBaseList.Add(new Numeric(Types.ModemTurnOnCounter,
                                transmissionCountersStruct.ModemTurnOnCounter));
                            continue;
                        case RegisterCodes.GsmMonthlySmsLimit:
                            var gsmMonthlySmsLimit =
                                ((AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.GsmMonthlySmsLimit) idRegister)
                                .Value;
                            // A limit marked NoLimit emits nothing. A missing
                            // MaximalNumberOfSmsSent therefore means either unlimited or unread.
                            if (gsmMonthlySmsLimit.NoLimit)
                                continue;
                            parameterBaseList.Add(new Numeric(Types.MaximalNumberOfSmsSent,
                                gsmMonthlySmsLimit.Limit));
                            continue;
                        // Phone numbers share one parameter type and are told apart by Index 1 to
                        // 3, the same scheme as the server entries.
                        case RegisterCodes.GsmPhoneNumber1:
                            var phoneNumber1 = new Alphanumeric(Types.PhoneNumber,
                                ((GsmPhoneNumber1) idRegister).Value);
                            phoneNumber1.Index = 1;
                            parameterBaseList.Add(phoneNumber1);
                            continue;
                        case RegisterCodes.GsmPhoneNumber2:
                            var phoneNumber2 = new Alphanumeric(Types.PhoneNumber,
                                ((GsmPhoneNumber2) idRegister).Value);
                            phoneNumber2.Index = 2;
                            parameterBaseList.Add(phoneNumber2);
                            continue;
                        case RegisterCodes.GsmPhoneNumber3:
                            var phoneNumber3 = new Alphanumeric(Types.PhoneNumber,
                                ((GsmPhoneNumber3) idRegister).Value);
                            phoneNumber3.Index = 3;
                            parameterBaseList.Add(phoneNumber3);
                            continue;
                        case RegisterCodes.GprsTransmissionRetriesLimit:
                            parameterBaseList.Add(new Numeric(Types.MaximalNumberOfConnectionAttempts,
                                ((GprsTransmissionRetriesLimit) idRegister).Value));
                            continue;
                        case RegisterCodes.DeviceBootloaderVersion:
                            parameterBaseList.Add(new Numeric(Types.BootloaderVersion,
                                ((DeviceBootloaderVersion) idRegister).Value));
                            continue;
                        case RegisterCodes.RegisterWriteCount:
                            parameterBaseList.Add(new Numeric(Types.RegisterWriteCount,
                                ((RegisterWriteCount) idRegister).Value));
                            continue;
                        case RegisterCodes.DeviceLocation:
                            parameterBaseList.Add(new Alphanumeric(Types.Location,
                                ((DeviceLocation) idRegister).Value));
                            continue;
                        // Battery voltage is reported in volts with no prefix, unlike the modem
                        // voltage above, which is given in millivolts.
                        case RegisterCodes.BatteryVoltage:
                            parameterBaseList.Add(new Numeric(Types.BatteryVoltage,
                                ((BatteryVoltage) idRegister).Value, SiPrefixes.NoPrefix, Units.V,
                                (string) null, new byte?()));
                            continue;
                        // Only the first data byte of the pin-states register is reported as the
                        // binary input state.
                        case RegisterCodes.PinStates:
                            parameterBaseList.Add(new Numeric(Types.BinaryInputState,
                                ((PinStates) idRegister).Data[0], (string) null, new byte?()));
                            continue;
                        // The readout clock value counts hours. OnGetLoggedReads uses the same
                        // value as the spacing between hourly history entries.
                        case RegisterCodes.ReadoutClock:
                            var readoutClock = ((ReadoutClock) idRegister).Value;
                            parameterBaseList.Add(new Period(Types.ReadoutPeriod,
                                TimeSpan.FromHours(readoutClock), (string) null, new byte?()));
                            continue;
                        default:
                            continue;
                    }
                }
            }

            return parameterBaseList;
        }

        /// <summary>
        /// Collects the four interface-readout registers in order 0 to 3, skipping unread registers
        /// and null values. List order need not match interface numbers.
        /// </summary>
        private List<InterfaceReadouts> GetInterfaceReadouts()
        {
            var interfaceReadoutsList = new List<InterfaceReadouts>();
            foreach (var number in new byte[4] {RegisterCodes.InterfaceReadouts0, RegisterCodes.InterfaceReadouts1, RegisterCodes.InterfaceReadouts2, RegisterCodes.InterfaceReadouts3})
            {
                var readRegister = (InterfaceReadoutsBase) this.Registers.GetReadRegister(number);
                if (readRegister != null && readRegister.Value != null)
                    interfaceReadoutsList.Add(readRegister.Value);
            }

            return interfaceReadoutsList;
        }

        /// <summary>
        /// Rebuilds hourly logged reads from interface readouts. Each readout gives its most recent
        /// counters at ReadoutDate, plus ReadoutsCount - 1 older entries, each found by stepping
        /// back ReadoutClock hours and subtracting the matching delta. Entries from different
        /// interfaces with the same date are merged into one Hourly ReadData. Returns null when
        /// PinConfig or ReadoutClock is unread, or when nothing was produced.
        /// </summary>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            var readDataList = new List<ReadData>();
            var pinCofigs = this.GetPinCofigs();
            var interfaceReadoutsList = this.GetInterfaceReadouts();
            var counterInterfacesConfigs = this.GetCounterInterfacesConfigs();
            var readRegister = (ReadoutClock) this.Registers.GetReadRegister(RegisterCodes.ReadoutClock);
            if (pinCofigs != null && readRegister != null)
            {
                if (interfaceReadoutsList != null)
                {
                    foreach (var interfaceReadout in interfaceReadoutsList)
                    {
                        // Readouts with a zero count carry no data and are skipped.
                        if (interfaceReadout.ReadoutsCount > 0)
                        {
                            var forwardPulsePins = pinCofigs.Where((Func<PinConfiguration, bool>) (e =>
                            {
                                if (e.IsMeasurementInput && e.PinType == PinTypes.ForwardPulse)
                                    return e.InterfaceNumber ==
                                           interfaceReadout.InterfaceNumber;
                                return false;
                            })).ToArray();
                            var reversePulsePins = pinCofigs.Where((Func<PinConfiguration, bool>) (e =>
                            {
                                if (e.IsMeasurementInput && e.PinType == PinTypes.ReversePulse)
                                    return e.InterfaceNumber ==
                                           interfaceReadout.InterfaceNumber;
                                return false;
                            })).ToArray();
                            var balancePulsePins = pinCofigs.Where((Func<PinConfiguration, bool>) (e =>
                            {
                                if (e.IsMeasurementInput && e.PinType == PinTypes.BalancePulse)
                                    return e.InterfaceNumber ==
                                           interfaceReadout.InterfaceNumber;
                                return false;
                            })).ToArray();
                            // As in the instant read, a pulse type with more than one pin on this
                            // interface causes the whole interface to be skipped.
                            if (forwardPulsePins.Length <= 1 && reversePulsePins.Length <= 1 &&
                                balancePulsePins.Length <= 1)
                            {
                                var forwardPulse = SingleOrDefault(forwardPulsePins);
                                var reversePulse = SingleOrDefault(reversePulsePins);
                                var balancePulse = SingleOrDefault(balancePulsePins);
                                // Pulse weight is set only when exactly one configuration matches
                                // the interface. With none or several it stays null and no
                                // PulseWeight is emitted.
                                decimal? pulseWeight = new decimal?();
                                if (counterInterfacesConfigs != null)
                                {
                                    var configInterfaceConfig =
                                        SingleOrDefault(counterInterfacesConfigs,
                                            (Func<CounterInterfaceConfig, bool>) (e =>
                                                e.InterfaceNumber ==
                                                interfaceReadout.InterfaceNumber));
                                    if (configInterfaceConfig != null)
                                        pulseWeight = new decimal?((decimal) configInterfaceConfig.Pulse);
                                }

                                // An interface with no measurement pin of any type contributes no
                                // hourly entries, even when it has readouts.
                                if (forwardPulse != null || reversePulse != null || balancePulse != null)
                                {
                                    var forwardPath = forwardPulse != null ? GetPath(forwardPulse.InterfaceNumber) : null;
                                    var reversePath = reversePulse != null ? GetPath(reversePulse.InterfaceNumber) : null;
                                    var balancePulsePath = balancePulse != null ? GetPath(balancePulse.InterfaceNumber) : null;
                                    // The balanced path falls back to the forward path when both
                                    // forward and reverse pins exist without a balance pin.
                                    var balancedPath = balancePulsePath ?? (forwardPath != null && reversePath != null ? forwardPath : null);
                                    // The readout's own date stamps the most recent entry, and
                                    // older entries are derived from it.
                                    var dateTime = interfaceReadout.ReadoutDate;
                                    var forwardReadout = interfaceReadout.ForwardRecentReadout;
                                    var reverseReadout = interfaceReadout.ReverseRecentReadout;
                                    var balancedReadout = interfaceReadout.BalancedRecentReadout;
                                    var parameterBaseList = new List<ParameterBase>();
                                    if (forwardPulse != null)
                                    {
                                        parameterBaseList.Add(new Numeric(Types.PulsesForward,
                                            forwardReadout, forwardPath));
                                        // All() keeps PulseWeight to one entry per timestamp
                                        // list. Only the first direction present carries the
                                        // weight, unlike the instant read, which repeats it per
                                        // path.
                                        if (pulseWeight.HasValue && parameterBaseList.All(
                                                (Func<ParameterBase, bool>) (e =>
                                                {
                                                    if ((int) e.Type != (int) Types.PulseWeight)
                                                        return true;
                                                    return false;
                                                })))
                                            parameterBaseList.Add(new Numeric(Types.PulseWeight,
                                                pulseWeight.Value, forwardPath));
                                    }

                                    if (reversePulse != null)
                                    {
                                        parameterBaseList.Add(new Numeric(Types.ReversePulses,
                                            reverseReadout, reversePath));
                                        if (pulseWeight.HasValue && parameterBaseList.All(
                                                (Func<ParameterBase, bool>) (e =>
                                                {
                                                    if ((int) e.Type != (int) Types.PulseWeight)
                                                        return true;
                                                    return false;
                                                })))
                                            parameterBaseList.Add(new Numeric(Types.PulseWeight,
                                                pulseWeight.Value, reversePath));
                                    }

                                    // For the most recent entry, the balanced value is emitted
                                    // only when a balance pin exists. The forward-plus-reverse
                                    // fallback applies only to the history entries below.
                                    if (balancePulse != null)
                                    {
                                        parameterBaseList.Add(new Numeric(Types.Pulses,
                                            balancedReadout, balancedPath));
                                        if (pulseWeight.HasValue && parameterBaseList.All(
                                                (Func<ParameterBase, bool>) (e =>
                                                {
                                                    if ((int) e.Type != (int) Types.PulseWeight)
                                                        return true;
                                                    return false;
                                                })))
                                            parameterBaseList.Add(new Numeric(Types.PulseWeight,
                                                pulseWeight.Value, balancedPath));
                                    }

                                    // Dates are compared exactly, so readouts from several
                                    // interfaces share one ReadData only when their timestamps are
                                    // identical.
                                    var recentReadData = readDataList.FirstOrDefault((Func<ReadData, bool>) (e =>
                                        e.ReadDate == dateTime && e.Type == ReadTypes.Hourly));
                                    if (recentReadData == null)
                                    {
                                        recentReadData = new ReadData(dateTime, ReadTypes.Hourly, parameterBaseList,
                                            isSureReading);
                                        readDataList.Add(recentReadData);
                                    }
                                    else
                                    {
                                        recentReadData.Parameters.AddRange(parameterBaseList);
                                    }

                                    // History runs for ReadoutsCount - 1 steps, so each delta
                                    // array must have at least that many entries. For example,
                                    // ReadoutDate 12:00, ReadoutClock 1, count 3, forward 100 and
                                    // ForwardDelta {5, 7} give 100 at 12:00, 95 at 11:00 and 88 at
                                    // 10:00.
                                    for (var index = 0; index < interfaceReadout.ReadoutsCount - 1; ++index)
                                    {
                                        var historyParameterList = new List<ParameterBase>();
                                        // Steps back by the readout clock in hours. A ReadoutClock
                                        // of 0 would place every history entry at ReadoutDate,
                                        // merging them into one ReadData.
                                        dateTime = dateTime.AddHours((double) -readRegister.Value);
                                        if (forwardPulse != null)
                                        {
                                            // Each step subtracts from the running value, so each
                                            // entry is the recent readout minus all deltas so far,
                                            // not an independent value.
                                            forwardReadout -= interfaceReadout.ForwardDelta[index];
                                            historyParameterList.Add(new Numeric(Types.PulsesForward,
                                                forwardReadout, forwardPath));
                                            if (pulseWeight.HasValue && historyParameterList.All(
                                                    (Func<ParameterBase, bool>) (e =>
                                                    {
                                                        if ((int) e.Type != (int) Types.PulseWeight)
                                                            return true;
                                                        return false;
                                                    })))
                                                historyParameterList.Add(new Numeric(Types.PulseWeight,
                                                    pulseWeight.Value, forwardPath));
                                        }

                                        if (reversePulse != null)
                                        {
                                            reverseReadout -= interfaceReadout.ReverseDelta[index];
                                            historyParameterList.Add(new Numeric(Types.ReversePulses,
                                                reverseReadout, reversePath));
                                            if (pulseWeight.HasValue && historyParameterList.All(
                                                    (Func<ParameterBase, bool>) (e =>
                                                    {
                                                        if ((int) e.Type != (int) Types.PulseWeight)
                                                            return true;
                                                        return false;
                                                    })))
                                                historyParameterList.Add(new Numeric(Types.PulseWeight,
                                                    pulseWeight.Value, reversePath));
                                        }

                                        // Here the balanced series is also rebuilt when only
                                        // forward and reverse pins exist, using balancedPath,
                                        // which equals the forward path in that case.
                                        if (balancePulse != null || forwardPulse != null && reversePulse != null)
                                        {
                                            balancedReadout -= interfaceReadout.BalancedDelta[index];
                                            historyParameterList.Add(new Numeric(Types.Pulses,
                                                balancedReadout, balancedPath));
                                            if (pulseWeight.HasValue && historyParameterList.All(
                                                    (Func<ParameterBase, bool>) (e =>
                                                    {
                                                        if ((int) e.Type != (int) Types.PulseWeight)
                                                            return true;
                                                        return false;
                                                    })))
                                                historyParameterList.Add(new Numeric(Types.PulseWeight,
                                                    pulseWeight.Value, balancedPath));
                                        }

                                        // Same merge rule as the most recent entry: history
                                        // entries from other interfaces at the same hour are
                                        // appended to the existing ReadData.
                                        var historyReadData = readDataList.FirstOrDefault((Func<ReadData, bool>) (e =>
                                            e.ReadDate == dateTime && e.Type == ReadTypes.Hourly));
                                        if (historyReadData == null)
                                        {
                                            historyReadData = new ReadData(dateTime, ReadTypes.Hourly,
                                                historyParameterList, isSureReading);
                                            readDataList.Add(historyReadData);
                                        }
                                        else
                                        {
                                            historyReadData.Parameters.AddRange(
                                                (IEnumerable<ParameterBase>) historyParameterList);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // An empty result is returned as null, not as an empty array.
                if (readDataList.Count <= 0)
                    return null;
                return readDataList.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Fills the alarm collection. The register collection adds its own details first.
        /// Measurement pins then add per-interface alarms, ongoing ones flagged current and stored
        /// ones flagged stored. Finally, device-level ongoing and stored events are added with
        /// paths from GetDeviceEventsPath. Every alarm is looked up by event type and path.
        /// </summary>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            this.Registers.GetEventsDetails(readDate, collection);
            var pinCofigs = this.GetPinCofigs();
            if (pinCofigs != null)
            {
                var interfacesOngoingEvents = this.GetInterfacesOngoingEvents();
                var interfacesStoredEvents = this.GetInterfacesStoredEvents();
                // Four-slot array indexed by pin number, fetched once for all pins.
                var eventPropertiesBaseArray = this.PinEventProperties();
                foreach (var pinConfiguration in pinCofigs)
                {
                    var path = GetPath(pinConfiguration.InterfaceNumber);
                    // PinNumber must be 0 to 3, the size of the array; a larger pin number throws
                    // IndexOutOfRangeException. The slot is null when that pin's properties were
                    // not read.
                    var pinEventPropertiesBase = eventPropertiesBaseArray[(int) pinConfiguration.PinNumber];
                    // Only measurement-input pins produce interface alarms; non-measurement pins
                    // add nothing in this loop.
                    if (pinConfiguration.IsMeasurementInput)
                    {
                        if (interfacesOngoingEvents != null)
                        {
                            // An interface event entry is used only when exactly one entry matches
                            // the interface. No match, or duplicate entries, add no alarms.
                            var interfacesEvents =
                                SingleOrDefault(interfacesOngoingEvents,
                                    (Func<InterfacesEvents, bool>) (e =>
                                        e.InterfaceNumber == pinConfiguration.InterfaceNumber));
                            if (interfacesEvents != null)
                            {
                                foreach (var type in interfacesEvents.Events)
                                {
                                    var alarm =
                                        collection.GetOrCreateAlarm(new EventTypeDevicePathPair(type, path));
                                    // The application event code comes from the pin's event
                                    // properties, and a code of 0 counts as no code and leaves it
                                    // null. For example, EventCode 12 gives ApplicationEventCode
                                    // 12. Stored alarms below do not set this field.
                                    var eventCode = pinEventPropertiesBase != null &&
                                        ((PinEventProperties) pinEventPropertiesBase.ValueObject)
                                        .EventCode != 0
                                        ? new ushort?(((PinEventProperties) pinEventPropertiesBase.ValueObject)
                                            .EventCode)
                                        : new ushort?();
                                    var applicationEventCode = eventCode.HasValue ? new int?(eventCode.GetValueOrDefault()) : new int?();
                                    alarm.ApplicationEventCode = applicationEventCode;
                                    alarm.IsCurrent = new bool?(true);
                                    alarm.Occurred = true;
                                }
                            }
                        }

                        if (interfacesStoredEvents != null)
                        {
                            var interfacesEvents =
                                SingleOrDefault(interfacesStoredEvents,
                                    (Func<InterfacesEvents, bool>) (e =>
                                        e.InterfaceNumber == pinConfiguration.InterfaceNumber));
                            if (interfacesEvents != null)
                            {
                                foreach (var type in interfacesEvents.Events)
                                {
                                    var alarm = collection.GetOrCreateAlarm(new EventTypeDevicePathPair(type, path));
                                    alarm.IsStored = new bool?(true);
                                    alarm.Occurred = true;
                                }
                            }
                        }
                    }
                }
            }

            // Device-level events do not depend on pin configuration, so they are added even when
            // PinConfig is unread.
            var devicesOngoingEvents = this.GetDevicesOngoingEvents();
            if (devicesOngoingEvents != null)
            {
                foreach (var type in devicesOngoingEvents.Events)
                {
                    var path = GetDeviceEventsPath(type);
                    var alarm = collection.GetOrCreateAlarm(new EventTypeDevicePathPair(type, path));
                    alarm.IsCurrent = new bool?(true);
                    alarm.Occurred = true;
                }
            }

            var devicesStoredEvents = this.GetDevicesStoredEvents();
            if (devicesStoredEvents != null)
            {
                foreach (var type in devicesStoredEvents.Events)
                {
                    var path = GetDeviceEventsPath(type);
                    var alarm = collection.GetOrCreateAlarm(new EventTypeDevicePathPair(type, path));
                    alarm.IsStored = new bool?(true);
                    alarm.Occurred = true;
                }
            }
        }

        /// <summary>
        /// External events 1 to 4 and external device events 1 to 4 share the paths "1.1" to "4.1".
        /// Every other event type gets a null path.
        /// </summary>
        private static string GetDeviceEventsPath(EventTypes type)
        {
            switch (type)
            {
                case EventTypes.ExternalEvent1:
                    return "1.1";
                case EventTypes.ExternalEvent2:
                    return "2.1";
                case EventTypes.ExternalEvent3:
                    return "3.1";
                case EventTypes.ExternalEvent4:
                    return "4.1";
                case EventTypes.ExternalDeviceEvent1:
                    return "1.1";
                case EventTypes.ExternalDeviceEvent2:
                    return "2.1";
                case EventTypes.ExternalDeviceEvent3:
                    return "3.1";
                case EventTypes.ExternalDeviceEvent4:
                    return "4.1";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Logged reads count as received once GetReadRegister returns the samples-buffer register,
        /// which Decode fills from response code 36.
        /// </summary>
        protected override bool OnAreLoggedReadsReceived()
        {
            return this.Registers.GetReadRegister(RegisterCodes.SamplesBuffer, true) != null;
        }

        /// <summary>
        /// The cast requires an APT_GSM_UT_1 Frame; other frame types throw InvalidCastException.
        /// Argument failures in the frame overload are thrown, not stored in Error.
        /// </summary>
        protected override void OnDecode(FrameBase frame)
        {
            this.Decode((Frame) frame);
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            // Minimal, as AT.Models.Devices.Helper gives the AptGsmUt1 model.
            get { return TypeOfConfigurationSecurity.Minimal; }
        }

        /// <summary>
        /// Alarm-capable register numbers come from the register collection. When there is no
        /// collection, an empty collection is returned instead of null.
        /// </summary>
        public override ICollection<byte> AvailableRegistersToAlarms
        {
            get
            {
                var registers = this.Registers;
                if (registers != null)
                    return registers.AlarmsRegistersNumbers;
                return (ICollection<byte>) ArrayExtension.Empty;
            }
        }

        /// <summary>
        /// Adds a fixed list of 22 event types. Because events is a HashSet, types already present
        /// are not added twice.
        /// </summary>
        protected override void OnGetAvailableEvents(HashSet<EventTypes> events)
        {
            foreach (var eventTypes in new EventTypes[22]
            {
                EventTypes.ExternalEvent1, EventTypes.ExternalEvent2,
                EventTypes.ExternalEvent3, EventTypes.ExternalEvent4,
                EventTypes.CpuAlarmRcvdFromNonVolatileMemoryRecovered,
                EventTypes.CpuAlarmCheckSumError, EventTypes.CpuAlarm,
                EventTypes.GenericCpuAlarmErrorInArgumentsOrCommand,
                EventTypes.SystemSelfDiagnosticFailureAlarm,
                EventTypes.VoltageTooLowOrSupplyFailureAlarm1To2Volts,
                EventTypes.VoltageTooLowOrSupplyFailureAlarm2To3Volts,
                EventTypes.VoltageTooLowOrSupplyFailureAlarm3To3_5Volts,
                EventTypes.VoltageTooLowOrSupplyFailureAlarmGreater3_5Volts,
                EventTypes.ExternalDeviceEvent1, EventTypes.ExternalDeviceEvent2, EventTypes.ExternalDeviceEvent3,
                EventTypes.ExternalDeviceEvent4, EventTypes.AllSystemEventsCleared, EventTypes.GlobalLock,
                EventTypes.DelayedGlobalLock7And14Day, EventTypes.DelayedGlobalLock,
                EventTypes.DelayedGlobalLockCancelled
            })
                events.Add(eventTypes);
        }

        protected override void ServeData(byte[] dataReceived)
        {
        }

        /// <summary>
        /// Returns the only element when the sequence holds exactly one, otherwise default(T).
        /// Unlike Enumerable.SingleOrDefault it never throws on several elements, and Take(2) stops
        /// counting after two. The sequence is enumerated twice, once to count and once for First.
        /// </summary>
        private static T SingleOrDefault<T>(IEnumerable<T> collection)
        {
            if (collection.Take(2).Count() == 1)
                return collection.First();
            return default(T);
        }

        /// <summary>
        /// Filtered variant: it keeps at most two matches and returns the match only when there is
        /// exactly one. Zero or several matches give default(T), which is null for reference types.
        /// </summary>
        private static T SingleOrDefault<T>(IEnumerable<T> collection, Func<T, bool> condition)
        {
            var array = collection.Where(condition).Take(2).ToArray();
            if (array.Length == 1)
                return array[0];
            return default(T);
        }
    }
}
