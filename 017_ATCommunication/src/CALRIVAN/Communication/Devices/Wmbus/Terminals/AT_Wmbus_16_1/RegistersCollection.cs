/*
 * Holds the register set of the AT_Wmbus_16_1 terminal and fills it from received wireless M-Bus
 * frames. GetRegisters builds the full register list and ties all volume and flow scaling to the
 * single configured pulse weight. It shares one Clock and one DeviceEvents instance between the
 * event registers and the list itself. Decode caches a frame's application-layer parameters in
 * ReadParameters and hands the first manufacturer-specific parameter to ManufacturerSpecific,
 * passing this collection as the register provider for clock, events and register values. Failures
 * are not thrown but stored in Error for the caller to inspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALRIVAN.Checksum;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.Models;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Protocols.Wmbus;
using CALRIVAN.Communication.Protocols.Wmbus.Parameters;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Communication.Registers.Coders;
using CALRIVAN.Communication.Registers.Helpers;
using CALRIVAN.Conversion;
using CALRIVAN.Enums;
using CALRIVAN.Models.Events;
using CALRIVAN.Models.Interfaces;
using CALRIVAN.Models.Parameters;
using CALRIVAN.Utils;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1
{
    public class RegistersCollection: CALRIVAN.Communication.Registers.RegistersCollection
    {
        /// <summary>
        /// Created lazily by AvailableRegistersNumbersInT1Mode and stays null until that property
        /// is first read.
        /// </summary>
        private IValuesProvider<byte> _availableRegistersNumbersInT1Mode;
        /// <summary>
        /// Supplied by the constructor without a null check, passed to each ManufacturerSpecific
        /// built in Decode, and set to null on disposal.
        /// </summary>
        private UnsupportedRegisters _unsupportedRegisters;


        /// <summary>
        /// Unsupported registers
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters
        {
            get { return _unsupportedRegisters; }
        }


        /// <summary>
        /// Available registers numbers (for T1 communication)
        /// </summary>
        internal IValuesProvider<byte> AvailableRegistersNumbersInT1Mode
        {
            get
            {
                // The first access creates one provider that lists only registers whose
                // IsVirtualRegister is false. Later reads, including the two in GetRegisters for
                // CfgDiagnostic and CfgRegisters, reuse that same instance.
                return _availableRegistersNumbersInT1Mode  
                    ?? (_availableRegistersNumbersInT1Mode = new AvailableRegistersNumbersProvider(this, r => !((RegisterBase)r).IsVirtualRegister));
            }
        }

        /// <summary>
        /// Available pulse weights for device
        /// </summary>
        protected ICollection<WaterMeterPulseTypes> AvailablePulseWeights { get; private set; }
        
        
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
        {
            // Only the pulse weight collection is required here. GetRegisters later calls Single
            // on it, so by then it must hold exactly one entry, or Single throws
            // InvalidOperationException.
            if (availablePulseWeights == null) throw new ArgumentNullException("availablePulseWeights");
            AvailablePulseWeights = availablePulseWeights;
            _unsupportedRegisters = unsupportedRegisters;
            // Starts empty; Decode appends every parameter of each decoded frame, and nothing in
            // this class clears it.
            ReadParameters = new List<Parameter>();
        }


        /// <summary>
        /// Manufacturer specific parameter
        /// </summary>
        public ManufacturerSpecific ManufacturerSpecific { get; private set; }

        /// <summary>
        /// Cached from ManufacturerSpecific because after remove from Parameters container (e.g SecondaryAddress parameter) this data is lost
        /// This is support to NeedProgram methods
        /// </summary>
        public List<Parameter> ReadParameters { get; private set; }


        /// <summary>
        /// Get all registers
        /// </summary>
        /// <returns></returns>
        protected override IList<IRegister> GetRegisters()
        {
            // Single throws if the collection is empty or holds more than one weight, so one pulse
            // weight drives every volume, flow and threshold register below.
            var pulseWeight = AvailablePulseWeights.Single();               

            // These two instances are shared: the event registers receive them
            // (InstructionExecutedEvent only the clock), CfgEvents gets deviceEvents, and both are
            // appended at the end of the returned array.
            var deviceEvents = new DeviceEvents();
            var clock = new Clock();

            // The sixteen VolumeSavedMonth entries differ only in their first argument, 112
            // through 127, and all share the clock and pulse weight. CfgDiagnostic, CfgEvents and
            // CfgRegisters also receive this collection itself.
            return new IRegister[]
                {                    
                    new Volume(pulseWeight, 10, Units.Decalitr, 3),
                    new Flow(pulseWeight, 10, Units.M3H, 4),
                    new DetectorsIntantageousValues(),
                    new Voltage(),
                    new BatteryEnergy(),
                    new  WorkingDays(),
                    new ThresholdsOfDetectors(),
                    new TipPosition(),

                    new VolumeSavedMonth(112, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(113, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(114, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(115, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(116, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(117, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(118, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(119, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(120, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(121, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(122, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(123, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(124, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(125, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(126, clock, pulseWeight, Units.Decalitr),
                    new VolumeSavedMonth(127, clock, pulseWeight, Units.Decalitr),
                    
                    new Registers.Events.MagneticFieldEvent(clock, deviceEvents),
                    new Registers.Events.StrongLightingEvent(clock, deviceEvents),
                    new Registers.Events.DeviceRemovedEvent(clock, deviceEvents),
                    new Registers.Events.NoFlowEvent(clock, deviceEvents),
                    new Registers.Events.MinFlowEvent(clock, deviceEvents, pulseWeight, Units.Decalitr, 3),
                    new Registers.Events.MaxFlowEvent(clock, deviceEvents, pulseWeight, 10, Units.Decalitr, Units.M3H, 3, 2),
                    new Registers.Events.ReverseFlowEvent(clock, deviceEvents, pulseWeight, Units.Decalitr, 3),
                    new Registers.Events.WaterLeakageEvent(clock, deviceEvents, pulseWeight, Units.Decalitr, 3),
                    new Registers.Events.ProcessorResetEvent(clock, deviceEvents),
                    new Registers.Events.ErrorTipEvent(clock, deviceEvents),
                    new Registers.Events.LowBatteryVoltageEvent(clock, deviceEvents),
                    new Registers.Events.WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                    new Registers.Events.BatteryPowerOverflowEvent(clock, deviceEvents),
                    new Registers.Events.AccessErrorEvent(clock, deviceEvents),
                    new Registers.Events.InstructionExecutedEvent(clock),

                    new Registers.Cfg.CfgManufacturerNumber(),
                    new Registers.Cfg.CfgVolume(pulseWeight, 10, Units.Decalitr, 3),
                    new Registers.Cfg.CfgDayOfLogin(),
                    new Registers.Cfg.CfgClock(),
                    new Registers.Cfg.CfgAutoreset(),

                    new Registers.Thresholds.CfgStrongLightingEventThreshold(),
                    new Registers.Thresholds.CfgNoFlowEventThreshold(pulseWeight, Units.Decalitr, Units.Decalitr, 3),
                    new Registers.Thresholds.CfgMinFlowEventThreshold(pulseWeight, 10, Units.Decalitr, Units.LH, 3, 2),
                    new Registers.Thresholds.CfgMaxFlowEventThreshold(pulseWeight, 10, Units.M3H, 3),
                    new Registers.Thresholds.CfgReverseFlowEventThreshold(pulseWeight, 10, Units.Decalitr, 3),
                    new Registers.Thresholds.CfgWaterLeakEventThreshold(pulseWeight, 10, Units.LH, 1),
                    new Registers.Thresholds.CfgLowBatteryVoltageThreshold(),
                    new Registers.Thresholds.CfgWorkingTimeExceedBatteryLifeEventThreshold(),
                    new Registers.Thresholds.CfgBatteryPowerOverflowEventThreshold(),
                    new Registers.Thresholds.CfgAccessErrorEventThreshold(),

                    new Registers.Cfg.CfgPeriod(),
                    new Registers.Cfg.CfgSchedule(),
                    new Registers.Cfg.CfgAesKey(),
                    new Registers.Cfg.CfgDiagnostic(AvailableRegistersNumbersInT1Mode, this),                    
                    new Registers.Cfg.CfgEvents(deviceEvents, this),
                    new Registers.Cfg.CfgRegisters(AvailableRegistersNumbersInT1Mode, this),
                    new Registers.Cfg.CfgCalibration(),
                    new Registers.Cfg.CfgRangesOfDetectors(),

                    new EeReset(),
                    new EeBootloader(),
                    new EeBatteryEnergy(),
                    new EeFrequency(),                    
                    deviceEvents,
                    clock,
                };
        }            


        /// <summary>
        /// Decode frame data
        /// </summary>
        /// <param name="frame"></param>
        public void Decode(Frame frame)
        {
            // Any exception from here on, including a data size or CRC failure inside
            // ManufacturerSpecific.Decode, is caught and stored in Error instead of propagating,
            // so callers must check Error after the call.
            try
            {
                //ACK frame
                if (frame == null || frame.ApplicationData == null || frame.ApplicationData.HasError) return; //brak ramki z danymi

                // Reached only for a frame with application data and no error flag; a null frame,
                // missing data or HasError returns early with nothing cached and Error untouched.
                var parameters = frame.ApplicationData.Parameters.Parameters;
                // Caching happens before decoding, so these parameters stay in ReadParameters even
                // if the manufacturer-specific decode below fails.
                ReadParameters.AddRange(parameters); //cache                

                // Only the first parameter whose DIB special function is ManufactureSpecific is
                // used. If there is none, ManufacturerSpecific keeps the value from an earlier
                // frame.
                var manufacturerSpecificParam = parameters.FirstOrDefault(e => e.DIB.SpecialFunction.HasValue
                                                                               && e.DIB.SpecialFunction.Value == DifSpecialFunctions.ManufactureSpecific);

                if (manufacturerSpecificParam != null)
                {
                    // A new instance replaces the previous one for every frame that carries this
                    // parameter.
                    ManufacturerSpecific = new ManufacturerSpecific(manufacturerSpecificParam, _unsupportedRegisters);
                    // The C field selects the layout. 0x44 decodes clock, device events and
                    // registers; 0x08 decodes clock, command code, RSSI, error code and, for a
                    // Read code, registers. Any other value only passes the length and CRC checks,
                    // and the CRC is verified over EncodedData.
                    ManufacturerSpecific.Decode(frame.Header.CField, this, frame.ApplicationData.EncodedData);
                }

                // Runs only when decoding did not throw. A stored AtException with
                // RegisterHasError is cleared, while any other stored error stays in Error.
                if (Error is AtException && ((AtException)Error).ErrorCode == AtErrorCodes.RegisterHasError) 
                {                                                                            
                    Error = null;  //wyjątek już istnieje w tym miejscu 
                }       
            }
            catch (Exception ex)
            {
                // Overwrites whatever Error held before.
                Error = ex;
            }
        }


        /// <summary>
        /// On disposing 
        /// </summary>
        protected override void OnDisposing()
        {
            // References are dropped before the base class disposes its own state.
            ManufacturerSpecific = null;
            _unsupportedRegisters = null;
            base.OnDisposing();
        }
    }
}
