/*
 * Builds the AT_Wmbus_17 register set on top of the AT_Wmbus_16_1 collection. Each call creates
 * one Watermeter, one Clock and one DeviceEvents object and hands them to every register that
 * needs them. Volume, flow, monthly volume, the flow-related events and the thresholds take their
 * scaling from the shared Watermeter. The event registers share the clock and the event list. All
 * three shared objects also appear in the returned list, so they are read like any other register.
 * The configuration registers that refer to other registers receive this collection and
 * AvailableRegistersNumbersInT1Mode.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17
{
    public class RegistersCollection : AT_Wmbus_16_1.RegistersCollection
    {
        /// <summary>
        /// Only forwards its arguments; GetRegisters below never reads the pulse weights, because
        /// scaling comes from the Watermeter register instead.
        /// </summary>
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) : base(availablePulseWeights, unsupportedRegisters)
        {
        }

        #region GetRegisters

        /// <summary>
        /// Names prefixed with Registers. resolve to this model's nested Registers namespace, whose
        /// classes take the Watermeter register, while unqualified names resolve through the
        /// imported AT_Wmbus_16_1 namespaces. The sixteen VolumeSavedMonth entries use the numbers
        /// 112 to 127 inclusive, all sharing one clock and one watermeter.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            // One instance is passed to every dependent register, so decoding this single object
            // supplies the value each of them checks before converting, as Flow does through
            // ValueObject.
            var watermeter = new Registers.Watermeter();
            // Shared by the event registers and by CfgEvents, and placed in the list near the end.
            var deviceEvents = new DeviceEvents();
            // Shared by the event and monthly-volume registers and by InstructionExecutedEvent,
            // and placed last in the list.
            var clock = new Clock();
            // Units and trailing numbers differ per register: volume, flow and the flow events use
            // m³ or m³/h with 3, the no-flow threshold is in litres with 0, and the water-leak
            // threshold in L/h with 0.
            return new IRegister[]
            {
                new Registers.Volume(watermeter, Units.UNIT_M3, 3),
                new Registers.Flow(watermeter, Units.UNIT_M3_PER_H, 3),
                new DetectorsIntantageousValues(),
                new Voltage(),
                new BatteryEnergy(),
                new WorkingDays(),
                new ThresholdsOfDetectors(),
                new TipPosition(),

                new Registers.VolumeSavedMonth(112, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(113, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(114, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(115, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(116, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(117, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(118, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(119, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(120, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(121, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(122, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(123, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(124, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(125, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(126, clock, watermeter, Units.UNIT_M3),
                new Registers.VolumeSavedMonth(127, clock, watermeter, Units.UNIT_M3),

                new MagneticFieldEvent(clock, deviceEvents),
                new StrongLightingEvent(clock, deviceEvents),
                new DeviceRemovedEvent(clock, deviceEvents),
                new NoFlowEvent(clock, deviceEvents),
                new Registers.Events.MinFlowEvent(clock, deviceEvents, watermeter, Units.UNIT_M3, 3),
                new Registers.Events.MaxFlowEvent(clock, deviceEvents, watermeter, Units.UNIT_M3, Units.UNIT_M3_PER_H, 3, 3),
                new Registers.Events.ReverseFlowEvent(clock, deviceEvents, watermeter, Units.UNIT_M3, 3),
                new Registers.Events.WaterLeakageEvent(clock, deviceEvents, watermeter, Units.UNIT_M3, 3),
                new ProcessorResetEvent(clock, deviceEvents),
                new ErrorTipEvent(clock, deviceEvents),
                new LowBatteryVoltageEvent(clock, deviceEvents),
                new WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                new BatteryPowerOverflowEvent(clock, deviceEvents),
                new AccessErrorEvent(clock, deviceEvents),
                new InstructionExecutedEvent(clock),

                new CfgManufacturerNumber(),
                new Registers.Cfg.CfgVolume(watermeter, Units.UNIT_M3, 3),
                new CfgDayOfLogin(),
                new CfgClock(),
                new CfgAutoreset(),
                new CfgStrongLightingEventThreshold(),
                new Registers.Thresholds.CfgNoFlowEventThreshold(watermeter, Units.UNIT_L, Units.UNIT_L, 0),
                new Registers.Thresholds.CfgMinFlowEventThreshold(watermeter, Units.UNIT_M3, Units.UNIT_L_PER_H, 3, 2),
                new Registers.Thresholds.CfgMaxFlowEventThreshold(watermeter, Units.UNIT_M3_PER_H, 3),
                new Registers.Thresholds.CfgReverseFlowEventThreshold(watermeter, Units.UNIT_M3, 3),
                new Registers.Thresholds.CfgWaterLeakEventThreshold(watermeter, Units.UNIT_L_PER_H, 0),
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
                clock,
            };
        }

        #endregion GetRegisters
    }
}
