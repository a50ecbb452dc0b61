namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1 {
    using System;
    using AT.Communication.Exceptions;
    using AT.Communication.Protocols.Wmbus;
    using AT.Communication.Protocols.Wmbus.Parameters;
    using AT.Communication.Registers;
    using AT.Communication.Registers.Coders;
    using AT.Communication.Registers.Helpers;
    using System.Collections.Generic;
    using System.Linq;
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters;
    using AT.Enums;
    using Exceptions;
    using AT.Models.Parameters;
    using Models;

    /// <summary>
    /// Contains list of registers supported by device with helpful methods and properties.
    /// </summary>
    public class RegistersCollection : AT.Communication.Registers.RegistersCollection {
        /// <summary>
        /// Gets list of all available registers numbers in T1 mode. Implements lazy initialization.
        /// </summary>
        /// <value>List of all available registers numbers in T1 mode.</value>
        private AT.Communication.Devices.Wmbus.Terminals.Models.IValuesProvider<byte> _availableRegistersNumbersInT1Mode = null;

        /// <summary>
        /// Represents cfg58 register used to track and read unsupported registers.
        /// </summary>
        private AT.Communication.Registers.Coders.UnsupportedRegisters _unsupportedRegisters = null;

        #region RegistersCollection Members

        /// <summary>
        /// Gets <see cref="UnsupportedRegisters"/>.
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return this._unsupportedRegisters;
            }
        }

        /// <summary>
        /// Releases the resources used by the <see cref="RegistersCollection" /> class.
        /// </summary>
        protected override void OnDisposing()
        {
            // Drops the references to the last decoded manufacturer-specific parameter and the
            // cfg58 tracker before the base disposal runs.
            this.ManufacturerSpecific = null;
            this._unsupportedRegisters = null;

            base.OnDisposing();
        }

        #endregion

        /// <summary>
        /// Gets list of all available registers numbers in T1 mode. Implements lazy initialization.
        /// </summary>
        /// <value>List of all available registers numbers in T1 mode.</value>
        internal IValuesProvider<byte> AvailableRegistersNumbersInT1Mode
        {
            get
            {
                // Created on first access and then reused, so CfgDiagnostic and CfgRegisters built
                // in GetRegisters share one provider. Virtual registers such as Clock (0xFE) are
                // filtered out because they are never coded in a frame.
                return this._availableRegistersNumbersInT1Mode ?? (
                    this._availableRegistersNumbersInT1Mode = new AvailableRegistersNumbersProvider(this,
                    r => !((RegisterBase) r).IsVirtualRegister));
            }
        }

        /// <summary>
        /// Gets list of available <see cref="WaterMeterPulseTypes"/>.
        /// </summary>
        protected ICollection<WaterMeterPulseTypes> AvailablePulseWeights { get; private set; }

        /// <summary>
        /// Gets or sets WmbusParameter.ManufacturerSpecific.
        /// </summary>
        /// <value>A WmbusParameter.ManufacturerSpecific.</value>
        public ManufacturerSpecific ManufacturerSpecific { get; private set; }

        /// <summary>
        /// Gets or sets received or prepared to send read parameters.
        /// </summary>
        /// <value>Parameters list.</value>
        public List<Parameter> ReadParameters { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistersCollection" /> class.
        /// </summary>
        /// <param name="availablePulseWeights">Array with available water meter pulse types.</param>
        /// <param name="unsupportedRegisters">Represents cfg58 register used to track and read unsupported registers.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="availablePulseWeights"/> is <see langword="null" />.</exception>
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
        {
            // Checked here because GetRegisters calls Single() on this collection.
            // unsupportedRegisters is not checked and may be null.
            if (availablePulseWeights == null)
            {
                throw new ArgumentNullException("availablePulseWeights");
            }

            this.AvailablePulseWeights = availablePulseWeights;

            this._unsupportedRegisters = unsupportedRegisters;

            // Starts empty. Decode appends to it on every frame, and nothing in this class clears
            // it.
            this.ReadParameters = new List<Parameter>();
        }

        /// <summary>
        /// Gets registers with values.
        /// If value is null register is not supported.
        /// Supported registers are always unsorted.
        /// </summary>
        /// <returns>List of <see cref="IRegister" /> objects.</returns>
        protected override IList<IRegister> GetRegisters()
        {
            // Single() throws unless exactly one pulse weight is configured. Every volume, flow,
            // event and threshold register below is scaled with it.
            var pulseWeight = this.AvailablePulseWeights.Single();
            // One events instance and one clock instance are shared by all event and saved-month
            // registers. Decoding register 0xFD or 0xFE therefore updates what those registers
            // see.
            var deviceEvents = new DeviceEvents();
            var clock = new Registers.Clock();

            // The saved-month volume registers are the sixteen numbers 0x70 to 0x7F. The shared
            // deviceEvents and clock are listed last, so the collection holds the same objects the
            // other registers were built with.
            var registers = new IRegister[] {
                new Registers.Volume(pulseWeight, 10, Units.M3, 3),
                new Registers.Flow(pulseWeight, 10, Units.LperH, 4),
                new DetectorsIntantageousValues(),
                new Voltage(),
                new BatteryEnergy(),
                new WorkingDays(),
                new ThresholdsOfDetectors(),
                new TipPosition(),

                new VolumeSavedMonth(0x70, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x71, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x72, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x73, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x74, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x75, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x76, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x77, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x78, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x79, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x7A, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x7B, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x7C, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x7D, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x7E, clock, pulseWeight, Units.M3),
                new VolumeSavedMonth(0x7F, clock, pulseWeight, Units.M3),

                new Registers.Events.MagneticFieldEvent(clock, deviceEvents),
                new Registers.Events.StrongLightingEvent(clock, deviceEvents),
                new Registers.Events.DeviceRemovedEvent(clock, deviceEvents),
                new Registers.Events.NoFlowEvent(clock, deviceEvents),
                new Registers.Events.MinFlowEvent(clock, deviceEvents, pulseWeight, Units.M3, 3),
                new Registers.Events.MaxFlowEvent(clock, deviceEvents, pulseWeight, 10, Units.M3, Units.LperH, 3, 2),
                new Registers.Events.ReverseFlowEvent(clock, deviceEvents, pulseWeight, Units.M3, 3),
                new Registers.Events.WaterLeakageEvent(clock, deviceEvents, pulseWeight, Units.M3, 3),
                new Registers.Events.ProcessorResetEvent(clock, deviceEvents),
                new Registers.Events.ErrorTipEvent(clock, deviceEvents),
                new Registers.Events.LowBatteryVoltageEvent(clock, deviceEvents),
                new Registers.Events.WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                new Registers.Events.BatteryPowerOverflowEvent(clock, deviceEvents),
                new Registers.Events.AccessErrorEvent(clock, deviceEvents),
                new Registers.Events.InstructionExecutedEvent(clock),

                new Registers.Cfg.CfgManufacturerNumber(),
                new Registers.Cfg.CfgVolume(pulseWeight, 10, Units.M3, 3),
                new Registers.Cfg.CfgDayOfLogin(),
                new Registers.Cfg.CfgClock(),
                new Registers.Cfg.CfgAutoreset(),

                new Registers.Thresholds.CfgStrongLightingEventThreshold(),
                new Registers.Thresholds.CfgNoFlowEventThreshold(pulseWeight, Units.M3, Units.M3, 3),
                new Registers.Thresholds.CfgMinFlowEventThreshold(pulseWeight, 10, Units.M3, Units.L, 3, 2),
                new Registers.Thresholds.CfgMaxFlowEventThreshold(pulseWeight, 10, Units.LperH, 3),
                new Registers.Thresholds.CfgReverseFlowEventThreshold(pulseWeight, 10, Units.M3, 3),
                new Registers.Thresholds.CfgWaterLeakEventThreshold(pulseWeight, 10, Units.L, 1),
                new Registers.Thresholds.CfgLowBatteryVoltageThreshold(),
                new Registers.Thresholds.CfgWorkingTimeExceedBatteryLifeEventThreshold(),
                new Registers.Thresholds.CfgBatteryPowerOverflowEventThreshold(), 
                new Registers.Thresholds.CfgAccessErrorEventThreshold(), 

                new Registers.Cfg.CfgPeriod(),
                new Registers.Cfg.CfgSchedule(),
                new Registers.Cfg.CfgAesKey(),
                new Registers.Cfg.CfgDiagnostic(this.AvailableRegistersNumbersInT1Mode, this),
                new Registers.Cfg.CfgEvents(deviceEvents, this),
                new Registers.Cfg.CfgRegisters(this.AvailableRegistersNumbersInT1Mode, this),
                new Registers.Cfg.CfgCalibration(),
                new Registers.Cfg.CfgRangesOfDetectors(),

                new EeReset(),
                new EeBootloader(),
                new EeBatteryEnergy(),
                new EeFrequency(),

                deviceEvents,
                clock
            };

            return registers;
        }

        /// <summary>
        /// Decodes unsolicited frame sent by water meter.
        /// </summary>
        /// <param name="frame">Frame containing data to decode.</param>
        public void Decode(Frame frame)
        {
            // Any exception raised while decoding is stored in Error rather than thrown, so one
            // bad frame does not stop the caller.
            try
            {
                // Device can send unsolicited frame that doesn't contain any entities. Check it here and return.
                if (frame == null || frame.ApplicationData == null || frame.ApplicationData.HasError)
                {
                    // A frame whose application data reports an error is ignored the same way, and
                    // Error is left untouched.
                    return;
                }

                // Decode parameters from frame if there is any.
                var parameters = frame.ApplicationData.Parameters.Parameters;

                // Parameters are appended before the manufacturer block is decoded, so they are
                // kept even if that decoding throws.
                this.ReadParameters.AddRange(parameters);

                // Only the first manufacturer-specific parameter in a frame is decoded.
                var param = parameters.FirstOrDefault(e => e.DIB.SpecialFunction.HasValue
                        && e.DIB.SpecialFunction.Value == DifSpecialFunctions.ManufactureSpecific);

                if (param != null)
                {
                    // A fresh object replaces the previous one. A frame without this parameter
                    // keeps the old value.
                    this.ManufacturerSpecific = new ManufacturerSpecific(param, this._unsupportedRegisters);

                    // The C-field selects the data layout. The whole encoded application data is
                    // passed so the CRC can be checked.
                    this.ManufacturerSpecific.Decode(frame.Header.CField, this, frame.ApplicationData.EncodedData);
                }

                // Once a frame decodes without throwing, a leftover RegisterHasError is cleared.
                // Encoding a save request raises that error when registers have errors. Any other
                // error is kept.
                if (this.Error is AtException && ((AtException) this.Error).ErrorCode == AtErrorCodes.RegisterHasError)
                {
                    this.Error = null;
                }
            }
            catch (Exception e)
            {
                // Error holds only the latest failure.
                this.Error = e;
            }
        }
    }
}
