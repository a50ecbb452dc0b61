/*
 * Builds the AT_Wmbus_19 register set on top of the AT_Wmbus_16_1 collection, which receives the
 * available pulse weights and unsupported registers. GetRegisters creates one Watermeter, one
 * DeviceEvents and one Clock and hands each to every register that needs it. As a result, the
 * volume, flow, monthly volume, flow-event and threshold registers share the same pulse settings,
 * and the event registers share one DeviceEvents and one Clock. The three shared objects are
 * themselves returned in the list, alongside configuration, threshold and Ee registers, many of
 * them reused from AT_Wmbus_16_1.
 */
using System.Collections.Generic;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Parameters;

using Events = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Events;
using Cfg = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Cfg;
using Thresholds = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19
{
    /// <summary>
    /// Overrides only GetRegisters, and everything else comes from the AT_Wmbus_16_1 collection.
    /// </summary>
    public class RegistersCollection : AT_Wmbus_16_1.RegistersCollection
    {
        /// <summary>
        /// Passes both arguments to the base constructor unchanged and adds no state of its own.
        /// </summary>
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
            : base(availablePulseWeights, unsupportedRegisters)
        {
        }


        /// <summary>
        /// Each call builds fresh instances, so two calls return lists that share no register
        /// objects. The list holds, in order: measurement and status registers, sixteen
        /// VolumeSavedMonth registers 0x70 to 0x7F, and event registers. After these come settings,
        /// thresholds, the remaining Cfg and Ee registers, and the shared watermeter, deviceEvents
        /// and clock.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            // Single watermeter instance. Volume, Flow and each VolumeSavedMonth subscribe to its
            // property changes, and the flow events, CfgVolume and flow threshold registers also
            // receive this same object.
            var watermeter = new Watermeter();

            // One instance is given to every event register that takes it and to CfgEvents, so
            // they all work on the same DeviceEvents.
            var deviceEvents = new DeviceEvents();
            // Passed as the IDateTimeProvider of each VolumeSavedMonth and to every event
            // register.
            var clock = new Clock();
            // Volume takes LiterPerPulsCoeff with 1 decimal place and Flow takes LiterPerHour with
            // 3. The event and threshold registers receive unit and numeric arguments of the same
            // kind; for example, MaxFlowEvent gets both units with 1 and 3. CfgDiagnostic and
            // CfgRegisters receive AvailableRegistersNumbersInT1Mode and this collection.
            return new IRegister[]
                {
                    new Volume(watermeter, Units.LiterPerPulsCoeff, 1),
                    new Flow(watermeter, Units.LiterPerHour, 3),
                    new DetectorsIntantageousValues(),
                    new AT_Wmbus_16_1.Registers.Voltage(),
                    new AT_Wmbus_16_1.Registers.BatteryEnergy(),
                    new WorkingDays(),
                    
                    new ThresholdsOfDetectors(),
                    new TipPosition(),
                    
                    // Volume
                    new VolumeSavedMonth(0x70, clock, watermeter, Units.LiterPerPulsCoeff), // 0x70
                    new VolumeSavedMonth(0x71, clock, watermeter, Units.LiterPerPulsCoeff), // 0x71
                    new VolumeSavedMonth(0x72, clock, watermeter, Units.LiterPerPulsCoeff), // 0x72
                    new VolumeSavedMonth(0x73, clock, watermeter, Units.LiterPerPulsCoeff), // 0x73
                    new VolumeSavedMonth(0x74, clock, watermeter, Units.LiterPerPulsCoeff), // 0x74
                    new VolumeSavedMonth(0x75, clock, watermeter, Units.LiterPerPulsCoeff), // 0x75
                    new VolumeSavedMonth(0x76, clock, watermeter, Units.LiterPerPulsCoeff), // 0x76
                    new VolumeSavedMonth(0x77, clock, watermeter, Units.LiterPerPulsCoeff), // 0x77
                    new VolumeSavedMonth(0x78, clock, watermeter, Units.LiterPerPulsCoeff), // 0x78
                    new VolumeSavedMonth(0x79, clock, watermeter, Units.LiterPerPulsCoeff), // 0x79
                    new VolumeSavedMonth(0x7A, clock, watermeter, Units.LiterPerPulsCoeff), // 0x7A
                    new VolumeSavedMonth(0x7B, clock, watermeter, Units.LiterPerPulsCoeff), // 0x7B
                    new VolumeSavedMonth(0x7C, clock, watermeter, Units.LiterPerPulsCoeff), // 0x7C
                    new VolumeSavedMonth(0x7D, clock, watermeter, Units.LiterPerPulsCoeff), // 0x7D
                    new VolumeSavedMonth(0x7E, clock, watermeter, Units.LiterPerPulsCoeff), // 0x7E
                    new VolumeSavedMonth(0x7F, clock, watermeter, Units.LiterPerPulsCoeff), // 0x7F
                   
                    // Events
                    new MagneticFieldEvent(clock, deviceEvents),
                    new StrongLightingEvent(clock, deviceEvents),
                    new DeviceRemovedEvent(clock, deviceEvents),
                    new NoFlowEvent(clock, deviceEvents),
                    new Events.MinFlowEvent(clock, deviceEvents, watermeter, Units.LiterPerPulsCoeff, 1),
                    new Events.MaxFlowEvent(clock, deviceEvents, watermeter, Units.LiterPerPulsCoeff, Units.LiterPerHour, 1, 3),
                    new Events.ReverseFlowEvent(clock, deviceEvents, watermeter, Units.LiterPerPulsCoeff, 1),
                    new Events.WaterLeakageEvent(clock, deviceEvents, watermeter, Units.LiterPerPulsCoeff, 1),
                    new ProcessorResetEvent(clock, deviceEvents),
                    new ErrorTipEvent(clock, deviceEvents),
                    new LowBatteryVoltageEvent(clock, deviceEvents),
                    new WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                    new BatteryPowerOverflowEvent(clock, deviceEvents),
                    new AccessErrorEvent(clock, deviceEvents),
                    new InstructionExecutedEvent(clock),

                    // Setting
                    new CfgManufacturerNumber(),
                    new Cfg.CfgVolume(watermeter, Units.LiterPerPulsCoeff, 1),
                    new CfgDayOfLogin(),
                    new CfgClock(),
                    new CfgAutoreset(),
                    
                    // Thresholds
                    new CfgStrongLightingEventThreshold(),
                    new Thresholds.CfgNoFlowEventThreshold(watermeter, Units.LiterPerPulsCoeff, Units.LiterPerPulsCoeff, 1),
                    new Thresholds.CfgMinFlowEventThreshold(watermeter, Units.LiterPerPulsCoeff, Units.Liter, 1, 1),
                    new Thresholds.CfgMaxFlowEventThreshold(watermeter, Units.LiterPerHour, 3),
                    new Thresholds.CfgReverseFlowEventThreshold(watermeter, Units.LiterPerPulsCoeff, 1),
                    new Thresholds.CfgWaterLeakEventThreshold(watermeter, Units.Liter, 0),
                    new CfgLowBatteryVoltageThreshold(),
                    new CfgWorkingTimeExceedBatteryLifeEventThreshold(),
                    new CfgBatteryPowerOverflowEventThreshold(),
                    new CfgAccessErrorEventThreshold(),

                    new CfgPeriod(),
                    new CfgSchedule(),
                    new CfgAesKey(),
                    new CfgDiagnostic(AvailableRegistersNumbersInT1Mode, this),
                    new CfgEvents(deviceEvents, this),
                    new CfgRegisters(AvailableRegistersNumbersInT1Mode, this),
                    new CfgCalibration(),
                    new CfgRangesOfDetectors(),
                    watermeter,
                    new EeReset(),
                    new EeBootloader(),
                    new EeBatteryEnergy(),
                    new EeFrequency(),
                    deviceEvents,
                    clock
                };
        }
    }
}
