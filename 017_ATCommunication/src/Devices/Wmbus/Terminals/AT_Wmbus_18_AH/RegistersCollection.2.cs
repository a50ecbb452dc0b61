/*
 * Builds the AT_Wmbus_18_AH register set on top of the AT_Wmbus_16_1 collection. Scaling is fixed
 * when the list is built. The first available pulse weight and an averaging period of 10 are
 * passed straight into the volume, flow, monthly volume, flow event and threshold registers, so
 * the list holds no Watermeter register. Each call also creates a Clock and a DeviceEvents object,
 * which are shared by the event registers and returned in the list.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_AH
{
    public class RegistersCollection : AT_Wmbus_16_1.RegistersCollection
    {
        /// <summary>
        /// Internal, so only code in this assembly can create it; it only forwards its arguments to
        /// the base collection.
        /// </summary>
        internal RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) : base(availablePulseWeights, unsupportedRegisters)
        {
        }

        #region GetRegisters

        protected override IList<IRegister> GetRegisters()
        {
            // First() takes the first element, so the collection's order decides the pulse weight
            // for every scaled register; an empty collection throws InvalidOperationException, and
            // a null one throws ArgumentNullException.
            var pulseWeight = AvailablePulseWeights.First();
            // The same constant goes to every register here that takes an averaging period:
            // Volume, Flow, MaxFlowEvent, CfgVolume and the min-flow, max-flow, reverse-flow and
            // water-leak thresholds.
            const int averagingDurationPeriod = 10;
            var deviceEvents = new DeviceEvents();
            var clock = new Clock();
            // The water-leak threshold is built from this model's own Registers class numbered
            // 0xAA, chosen by the Registers. prefix, with m³/h and 2 flow decimal places; the
            // other registers come from the imported AT_Wmbus_16_1 namespaces.
            return new IRegister[]
            {
                new Volume(pulseWeight, averagingDurationPeriod, Units.UNIT_M3, 1),
                new Flow(pulseWeight, averagingDurationPeriod, Units.UNIT_M3_PER_H, 3),
                new DetectorsIntantageousValues(),
                new Voltage(),
                new BatteryEnergy(),
                new WorkingDays(),
                new ThresholdsOfDetectors(),
                new TipPosition(),

                new VolumeSavedMonth(112, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(113, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(114, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(115, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(116, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(117, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(118, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(119, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(120, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(121, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(122, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(123, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(124, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(125, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(126, clock, pulseWeight, Units.UNIT_M3),
                new VolumeSavedMonth(127, clock, pulseWeight, Units.UNIT_M3),

                new MagneticFieldEvent(clock, deviceEvents),
                new StrongLightingEvent(clock, deviceEvents),
                new DeviceRemovedEvent(clock, deviceEvents),
                new NoFlowEvent(clock, deviceEvents),
                new MinFlowEvent(clock, deviceEvents, pulseWeight, Units.UNIT_M3, 1),
                new MaxFlowEvent(clock, deviceEvents, pulseWeight, averagingDurationPeriod, Units.UNIT_M3, Units.UNIT_M3_PER_H, 1, 2),
                new ReverseFlowEvent(clock, deviceEvents, pulseWeight, Units.UNIT_M3, 1),
                new WaterLeakageEvent(clock, deviceEvents, pulseWeight, Units.UNIT_M3, 1),
                new ProcessorResetEvent(clock, deviceEvents),
                new ErrorTipEvent(clock, deviceEvents),
                new LowBatteryVoltageEvent(clock, deviceEvents),
                new WorkingTimeExceedBatteryLifeEvent(clock, deviceEvents),
                new BatteryPowerOverflowEvent(clock, deviceEvents),
                new AccessErrorEvent(clock, deviceEvents),
                new InstructionExecutedEvent(clock),

                new CfgManufacturerNumber(),
                new CfgVolume(pulseWeight, averagingDurationPeriod, Units.UNIT_M3, 1),
                new CfgDayOfLogin(),
                new CfgClock(),
                new CfgAutoreset(),
                new CfgStrongLightingEventThreshold(),
                new CfgNoFlowEventThreshold(pulseWeight, Units.UNIT_M3, Units.UNIT_M3, 1),
                new CfgMinFlowEventThreshold(pulseWeight, averagingDurationPeriod, Units.UNIT_M3, Units.UNIT_M3_PER_H, 1, 3),
                new CfgMaxFlowEventThreshold(pulseWeight, averagingDurationPeriod, Units.UNIT_M3_PER_H, 2),
                new CfgReverseFlowEventThreshold(pulseWeight, averagingDurationPeriod, Units.UNIT_M3, 1),
                new Registers.CfgWaterLeakEventThreshold(pulseWeight, averagingDurationPeriod, Units.UNIT_M3_PER_H, 2),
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
