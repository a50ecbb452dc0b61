/*
 * Assembles the full register set for this terminal on top of the AT_Wmbus_16_1 collection. It
 * mixes registers reused from that terminal with AT_Wmbus_19 ones that read their pulse type and
 * averaging period from a watermeter register. One watermeter, one device-events object and one
 * clock are created per call and handed to every register that needs them. A decode of the shared
 * watermeter therefore becomes visible to the volume, flow, event and threshold registers built
 * around it. The shared objects are themselves placed in the returned list, near its end.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using AT.Communication.Registers;
using AT.Enums;
using Clock = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Clock;
using VolumeSavedMonth = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.VolumeSavedMonth;
using Watermeter = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Watermeter;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19
{
    /// <summary>
    /// Derives from the AT_Wmbus_16_1 collection and overrides only GetRegisters.
    /// </summary>
    public class RegistersCollection : AT_Wmbus_16_1.RegistersCollection
    {
        /// <summary>
        /// Adds nothing of its own; the pulse weights and unsupported registers go to the base
        /// unchanged.
        /// </summary>
        public RegistersCollection(
            ICollection<WaterMeterPulseTypes> availablePulseWeights, 
            AT.Communication.Registers.Coders.UnsupportedRegisters unsupportedRegisters) 
            : base(availablePulseWeights, unsupportedRegisters)
        {
        }



        /// <summary>
        /// Every call creates new register objects and new shared instances, so two calls give two
        /// independent sets with no values in common.
        /// </summary>
        protected override System.Collections.Generic.IList<IRegister> GetRegisters()
        {
            // These three objects are the shared state: each register given one of them reads it.
            // Each also appears once in the list under TEE, after the registers that reference it.
            Watermeter watermeter = new Watermeter();
            DeviceEvents deviceEvents = new DeviceEvents();
            Clock clock = new Clock();

            // Units and decimals are fixed here: volume in M3 with 1 decimal, flow in M3perH with
            // 3, and the water-leak threshold in L with 0. The sixteen VolumeSavedMonth entries
            // use codes 112 through 127, the full range their constructor accepts, which covers
            // month counts 1 to 16. CfgDiagnostic, CfgEvents and CfgRegisters receive this
            // collection and the base's AvailableRegistersNumbersInT1Mode.
            return new IRegister[]
                {
                    new AT_Wmbus_19.Registers.Volume(watermeter, AT.Models.Parameters.Units.M3, 1),
                    new AT_Wmbus_19.Registers.Flow(watermeter, AT.Models.Parameters.Units.M3perH, 3),
                    new AT_Wmbus_16_1.Registers.DetectorsIntantageousValues(),
                    new AT_Wmbus_16_1.Registers.Voltage(),
                    new AT_Wmbus_16_1.Registers.BatteryEnergy(),
                    new AT_Wmbus_16_1.Registers.WorkingDays(),
                    new AT_Wmbus_16_1.Registers.ThresholdsOfDetectors(),
                    new AT_Wmbus_16_1.Registers.TipPosition(),

                    new VolumeSavedMonth(112, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(113, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(114, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(115, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(116, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(117, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(118, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(119, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(120, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(121, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(122, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(123, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(124, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(125, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(126, clock, watermeter, AT.Models.Parameters.Units.M3),
                    new VolumeSavedMonth(127, clock, watermeter, AT.Models.Parameters.Units.M3),


                    new MagneticFieldEvent(clock, deviceEvents),
                    new StrongLightingEvent(clock, deviceEvents),
                    new DeviceRemovedEvent(clock, deviceEvents),
                    new NoFlowEvent(clock, deviceEvents),
                    new AT_Wmbus_19.Registers.Events.MinFlowEvent(clock, deviceEvents, watermeter, AT.Models.Parameters.Units.M3, 1),
                    new AT_Wmbus_19.Registers.Events.MaxFlowEvent(clock, deviceEvents, watermeter, AT.Models.Parameters.Units.M3, AT.Models.Parameters.Units.M3perH, 1, 3),
                    new AT_Wmbus_19.Registers.Events.ReverseFlowEvent(clock, deviceEvents, watermeter, AT.Models.Parameters.Units.M3, 1),
                    new AT_Wmbus_19.Registers.Events.WaterLeakageEvent(clock, deviceEvents, watermeter, AT.Models.Parameters.Units.M3, 1),
                    new ProcessorResetEvent(clock, deviceEvents),
                    new ErrorTipEvent(clock, deviceEvents),
                    new LowBatteryVoltageEvent(clock, deviceEvents),
                    new WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                    new BatteryPowerOverflowEvent(clock, deviceEvents),
                    new AccessErrorEvent(clock, deviceEvents),
                    new InstructionExecutedEvent(clock),


                    // CFG
                    new CfgManufacturerNumber(),
                    new AT_Wmbus_19.Registers.Cfg.CfgVolume(watermeter, AT.Models.Parameters.Units.M3, 1),
                    new CfgDayOfLogin(),
                    new CfgClock(),
                    new CfgAutoreset(),

                    new CfgStrongLightingEventThreshold(),
                    new AT_Wmbus_19.Registers.Thresholds.CfgNoFlowEventThreshold(watermeter, AT.Models.Parameters.Units.M3, AT.Models.Parameters.Units.M3, 1),
                    new AT_Wmbus_19.Registers.Thresholds.CfgMinFlowEventThreshold(watermeter, AT.Models.Parameters.Units.M3, AT.Models.Parameters.Units.L, 1, 1),
                    new AT_Wmbus_19.Registers.Thresholds.CfgMaxFlowEventThreshold(watermeter, AT.Models.Parameters.Units.M3perH, 3),
                    new AT_Wmbus_19.Registers.Thresholds.CfgReverseFlowEventThreshold(watermeter, AT.Models.Parameters.Units.M3, 1),
                    new AT_Wmbus_19.Registers.Thresholds.CfgWaterLeakEventThreshold(watermeter, AT.Models.Parameters.Units.L, 0),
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

                    // TEE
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
