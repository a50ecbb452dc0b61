/*
 * Describes one wM-Bus water meter terminal: its fixed capabilities, how its manufacturer-specific
 * 0xA0 frames are decoded into a register collection, and how configuration payloads are built.
 * Configuration answers with read data feed the same collection. Write payloads go through a
 * length-prefixed register coder, and a failed register aborts the whole payload. Logged reads and
 * alarm details come from register 6 (VolumeHistory) or register 5 (MonthlyVolume). The clock in
 * register 0 and the client number in register 52 supply the device time and the fabrication
 * number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.BT1.Commands.Data;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Registers.Helpers;
using AT.Enums;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using EventTypes = AT.Models.Events.Types;
using ParameterTypes = AT.Models.Parameters.Types;
using RegistersCollectionHeaderA0 = AT.Communication.Devices.Wmbus.Terminals.Registers.RegistersCollectionHeaderA0;
using DateTime = System.DateTime;
using Types = AT.Models.Devices.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08
{
    public class Device : WaterMeterBase<RegistersCollectionHeaderA0>
    {
        /// <summary>
        /// This constructor sets no Model, so the Model property keeps whatever the base holds.
        /// </summary>
        public Device() : base(null, null, null)
        {
        }

        /// <summary>
        /// Passes the time-sync threshold to the base and selects model A.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold) : base(timeSynchronizationThreshold, null, null)
        {
            Model = AtWmbus08.A;
        }

        /// <summary>
        /// Returns null here, which is handed straight to the RegistersCollection built in
        /// GetRegisters. Derived devices can override it to exclude registers.
        /// </summary>
        protected virtual UnsupportedRegisters UnsupportedRegisters
        {
            get { return null; }
        }

        /// <summary>
        /// Hides the base property but shares its storage, casting it to AtWmbus08 on read.
        /// </summary>
        public new AtWmbus08 Model
        {
            get { return (AtWmbus08) base.Model; }
            set { base.Model = value; }
        }

        public AtWmbus08[] GetAvailableModels()
        {
            return EnumExtension.GetValues<AtWmbus08>().ToArray();
        }

        protected override IEnumerable<EventTypes> OnGetAvailableEvents()
        {
            return DeviceEvents.StaticAvailableEvents;
        }

        public override uint MinRadioNumber
        {
            get { return 0; }
        }

        public override uint MaxRadioNumber
        {
            // Any 32-bit radio number is accepted.
            get { return UInt32.MaxValue; }
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.AccessCode; }
        }

        /// <summary>
        /// Static and shared by all instances; only one pulse weight is offered.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis =
            new[]
            {
                WaterMeterPulseTypes.PULSE_0_33_L_PER_IMP
            };

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get { return AvailablePulseWeightsLis; }
        }

        public override byte Hw
        {
            get { return 3; }
        }

        private static HashSet<byte> _supportedSw;

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // The set is built on the first read and then reused by every instance.
                return _supportedSw ?? (_supportedSw = new HashSet<byte>()
                {
                    3, 4
                });
            }
        }

        public override string ManufacturerCode
        {
            get { return "APT"; }
        }

        public override Types Type
        {
            get { return global::AT.Models.Devices.Types.AtWmbus08; }
        }

        public override MeterTypes MeterType
        {
            get { return MeterTypes.Water; }
        }

        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.NoEncryption; }
        }

        public override bool IsRotaryRegister
        {
            get { return false; }
        }

        public void Decode(PsionCmdSaveReadRegCfg commandAnswer)
        {
            try
            {
                switch (commandAnswer.DeviceInstruction)
                {
                    // Only read answers carry register data. Acknowledgements of writes and
                    // error-flag resets need no work, and other instruction codes are ignored.
                    case DeviceInstructionCodes.ReadRegister:
                        Registers.DecodeRegistersData(commandAnswer.Data);
                        break;
                    case DeviceInstructionCodes.WriteRegister:
                        //nothing needed to be done
                        break;
                    case DeviceInstructionCodes.ResetErrorsFlags:
                        //nothing needed to be done
                        break;
                }
            }
            catch (Exception ex)
            {
                // Decode failures are recorded in Error instead of being thrown to the caller.
                Error = ex;
            }
        }

        public byte[] GetDataCfgToRead(IEnumerable<byte> registersNumbers)
        {
            RegistersWithDependencies registersWithDependencies = new RegistersWithDependencies();
            // Extends the requested numbers with the registers they depend on. Only the keys are
            // returned, as the list of register numbers to request.
            var result = registersWithDependencies.GetRegisterWithDependencies(Registers, registersNumbers);

            return result.Keys.ToArray();
        }

        public virtual byte[] GetDataCfgToResetVolumes()
        {
            //logging
            VolumeHistory volumeHistory = (VolumeHistory) Registers.GetOrCreateRegister(6);
            // Both log registers are encoded with null before the write payload is built, so the
            // coder picks up their reset state.
            volumeHistory.Encode(null);

            MonthlyVolume monthlyVolume = (MonthlyVolume) Registers.GetOrCreateRegister(5);
            monthlyVolume.Encode(null);


            return GetDataCfgToWrite(new IRegister[]
                {
                    volumeHistory,
                    monthlyVolume
                });
        }

        public virtual byte[] GetDataCfgToWrite(ICollection<IRegister> registers)
        {
            var registerCoder = new RegisterCoderWithLength(true);

            // The coder encodes every register; afterwards, one with an error makes the whole
            // payload be discarded with an exception.
            byte[] result = registerCoder.Encode(registers);

            if (registerCoder.HasRegistersWithErrors)
            {
                //there is error in register (or registers) coding
                throw new Exception(string.Format("Register encode exception"));
            }

            return result;
        }

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            var clock = Registers.GetReadRegister((byte)0) as Clock;

            if (clock != null && clock.Value != null)
            {
                // Yields null when the clock register has not been read or holds no value, so
                // callers must handle a missing device time.
                return new DeviceDateAndTime(clock.Value.DateAndTime, clock.Value.DateAndTime.TimeOfDay);
            }
            else
            {
                return null;
            }
        }

        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            var register = Registers.GetReadRegister((byte) 52) as ClientDeviceNumber;
            
            if(register == null)
            {
                return null;
            }

            // The client number is formatted with the invariant culture, so the text does not
            // depend on the machine's locale.
            var value = register.Value.ToString(CultureInfo.InvariantCulture);
            return new Alphanumeric(ParameterTypes.MeterFabricalNumber, value, "1");
        }

        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            // Each call builds a new collection from the available pulse weights and the
            // unsupported-register set.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }

        protected override void OnDecode(Frame frame)
        {
            // Frames without application data are skipped silently. Any header other than
            // manufacturer-specific 0xA0 throws instead.
            if (frame == null || frame.ApplicationData == null)
            {
                return;
            }

            ManufacturerHeaderApplicationData applicationData = frame.ApplicationData as ManufacturerHeaderApplicationData;

            if (applicationData == null || applicationData.CiField != CiFieldTypes.ManufacturerSpecyfic_0xA0)
            {
                throw new Exception("Not recognized header");
            }

            var data = applicationData.ManufacturerData;

            Registers.Decode(data);
        }

        protected override bool AreLoggedReadsReceived()
        {
            // Passes true, the same flag OnGetLoggedReads uses when it decodes these registers
            // manually.
            return Registers.GetReadRegister(6, true) != null ||
                   Registers.GetReadRegister(5, true) != null;
        }

        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            var res = new List<ReadData>();

            // For uncertain readings, registers are fetched for manual decoding and decoded
            // against readDate.
            var needManualDecode = !isSureReading;
            
            var volumeHistory =
                Registers.GetReadRegister(6, needManualDecode) as
                    VolumeHistory;
            // VolumeHistory takes precedence. MonthlyVolume is consulted only when register 6 is
            // absent, so at most one source contributes.
            if (volumeHistory != null)
            {
                if (!isSureReading)
                {
                    volumeHistory.DecodeManually(readDate);
                }

                // A register that failed to decode contributes nothing rather than partial data.
                if (!volumeHistory.HasError)
                {
                    res.AddRange(volumeHistory.Value);
                }
            }
            else
            {
                var monthlyVolume =
                    Registers.GetReadRegister(5, needManualDecode) as
                        MonthlyVolume;
                if (monthlyVolume != null)
                {
                    if (!isSureReading)
                    {
                        monthlyVolume.DecodeManually(readDate);
                    }

                    if (!monthlyVolume.HasError)
                    {
                        res.Add(monthlyVolume.Value);
                    }
                }
            }

            //assign isSureReading flag
            foreach (var reaData in res)
            {
                // Every returned read carries the same certainty flag as the request.
                reaData.SureReading = isSureReading;
            }

            // return result
            if (res.Count == 0)
            {
                // An empty result becomes null, not an empty array.
                return null;
            }
            return res.ToArray();
        }

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            // Base events are filled first. Unlike logged reads, both log registers then add alarm
            // details when present. The direct casts throw if those numbers hold other register
            // types.
            base.OnGetEventsDetails(readDate, collection);

            var volumeHistory =
                (VolumeHistory) Registers.GetReadRegister(6, true);
            if (volumeHistory != null)
            {
                volumeHistory.SetAlarmDetails(collection);
            }
            var monthlyVolume =
                (MonthlyVolume) Registers.GetReadRegister(5, true);
            if (monthlyVolume != null)
            {
                monthlyVolume.SetAlarmDetails(collection);
            }
        }
    }
}
