/*
 * Builds the full register set of the AT-Wmbus-18-BH water meter by reusing the AT_Wmbus_16_1
 * register classes, except for its own CfgWaterLeakEventThreshold at address 170. The BH Device
 * creates it in GetRegisters, passing its single 1000 L per pulse weight and the
 * unsupported-register list it inherits from the AH Device, and both go straight to the base
 * constructor. GetRegisters takes the first pulse weight and creates one DeviceEvents object and
 * one Clock object. It then hands those same instances to every register that needs them, so the
 * event registers and CfgEvents work on shared state.
 */
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Enums;
using AT.Models.Parameters;
using System.Linq;
using Cfg = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using Thresholds = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using CfgWaterLeakEventThreshold = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_BH.Registers.CfgWaterLeakEventThreshold;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_BH
{
    using Events = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
    /// <summary>
    /// Representuje celou sadu registrů pro vodoměr AT-Wmbus-18-BH
    /// </summary>
    public class RegistersCollection : AT_Wmbus_16_1.RegistersCollection
    {
        /// <summary>
        /// Vrací novou instanci celé sady registrů
        /// </summary>
        /// <param name="availablePulseWeights">Dostupné hmotnosti pulzů</param>
        /// <param name="unsupportedRegisters">Registry, které má zařízení vynechat</param>
        internal RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) : base(availablePulseWeights, unsupportedRegisters) { }


        /// <summary>
        /// Vrací registry, které právě tento vodoměr podporuje
        /// </summary>
        /// <returns>Registry, které právě tento vodoměr podporuje</returns>
        protected override IList<IRegister> GetRegisters()
        {
            // First throws InvalidOperationException when the collection is empty, so at least one
            // pulse weight must be supplied. Any further weights are ignored, and every volume,
            // flow, event and threshold register below is scaled by this one. For the BH Device
            // the list holds only PULSE_1000_L_PER_IMP.
            var pulseWeight = AvailablePulseWeights.First();

            // One DeviceEvents instance goes to each event register and to CfgEvents, so they all
            // read and change the same event state. A separate instance per register would leave
            // them unconnected.
            var deviceEvents = new DeviceEvents();
            // Likewise, one Clock is shared by the monthly volume registers, every event register
            // and InstructionExecutedEvent.
            var systemDateTime = new Clock();

            // The array lists the measured values first, then sixteen monthly volume registers at
            // addresses 112 to 127, the event registers, the CFG block and the EE block. It ends
            // with the shared deviceEvents and systemDateTime objects themselves, so they also
            // belong to the collection. Unsupported registers are not removed here, since that set
            // is only passed to the base constructor. CfgDiagnostic and CfgRegisters both receive
            // AvailableRegistersNumbersInT1Mode and this collection.
            return new IRegister[]
            {
                new Volume(pulseWeight, 10, Units.M3, 0),
                new Flow(pulseWeight, 10, Units.M3perH, 2),
                new DetectorsIntantageousValues(),
                new Voltage(),
                new BatteryEnergy(),
                new WorkingDays(),
                new ThresholdsOfDetectors(),
                new TipPosition(),
                new VolumeSavedMonth(112, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(113, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(114, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(115, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(116, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(117, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(118, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(119, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(120, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(121, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(122, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(123, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(124, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(125, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(126, systemDateTime, pulseWeight, Units.M3),
                new VolumeSavedMonth(127, systemDateTime, pulseWeight, Units.M3),
                new Events.MagneticFieldEvent(systemDateTime, deviceEvents),
                new Events.StrongLightingEvent(systemDateTime, deviceEvents),
                new Events.DeviceRemovedEvent(systemDateTime, deviceEvents),
                new Events.NoFlowEvent(systemDateTime, deviceEvents),
                new Events.MinFlowEvent(systemDateTime, deviceEvents, pulseWeight, Units.M3, 0),
                new Events.MaxFlowEvent(systemDateTime, deviceEvents, pulseWeight, 10, Units.M3, Units.M3perH, 0, 1),
                new Events.ReverseFlowEvent(systemDateTime, deviceEvents, pulseWeight, Units.M3, 0),
                new Events.WaterLeakageEvent(systemDateTime, deviceEvents, pulseWeight, Units.M3, 0),
                new Events.ProcessorResetEvent(systemDateTime, deviceEvents),
                new Events.ErrorTipEvent(systemDateTime, deviceEvents),
                new Events.LowBatteryVoltageEvent(systemDateTime, deviceEvents),
                new Events.WorkingTimeExceedBatteryLifeEvent(systemDateTime, deviceEvents),
                new Events.BatteryPowerOverflowEvent(systemDateTime, deviceEvents),
                new Events.AccessErrorEvent(systemDateTime, deviceEvents),
                new Events.InstructionExecutedEvent(systemDateTime),
                // CFG
                new Cfg.CfgManufacturerNumber(),
                new Cfg.CfgVolume(pulseWeight, 10, Units.M3, 0),
                new Cfg.CfgDayOfLogin(),
                new Cfg.CfgClock(),
                new Cfg.CfgAutoreset(),
                new Thresholds.CfgStrongLightingEventThreshold(),
                new Thresholds.CfgNoFlowEventThreshold(pulseWeight, Units.M3, Units.M3, 0),
                new Thresholds.CfgMinFlowEventThreshold(pulseWeight, 10, Units.M3, Units.M3perH, 0, 2),
                new Thresholds.CfgMaxFlowEventThreshold(pulseWeight, 10, Units.M3perH, 1),
                new Thresholds.CfgReverseFlowEventThreshold(pulseWeight, 10, Units.M3, 0),
                new CfgWaterLeakEventThreshold(pulseWeight, 10, Units.M3perH, 0),
                new Thresholds.CfgLowBatteryVoltageThreshold(),
                new Thresholds.CfgWorkingTimeExceedBatteryLifeEventThreshold(),
                new Thresholds.CfgBatteryPowerOverflowEventThreshold(),
                new Thresholds.CfgAccessErrorEventThreshold(),
                new Cfg.CfgPeriod(),
                new Cfg.CfgSchedule(),
                new Cfg.CfgAesKey(),
                new Cfg.CfgDiagnostic(AvailableRegistersNumbersInT1Mode, this),
                new Cfg.CfgEvents(deviceEvents, this),
                new Cfg.CfgRegisters(AvailableRegistersNumbersInT1Mode, this),
                new Cfg.CfgCalibration(),
                new Cfg.CfgRangesOfDetectors(),
                // EE
                new EeReset(),
                new EeBootloader(),
                new EeBatteryEnergy(),
                new EeFrequency(),
                deviceEvents,
                systemDateTime
            };
        }
    }
}
