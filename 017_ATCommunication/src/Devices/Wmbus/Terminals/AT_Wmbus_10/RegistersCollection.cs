/*
 * Lists the registers of the AT_Wmbus_10 terminal. Most come from AT_Wmbus_08, ThresholdMin,
 * ThresholdStop and DefLeakage come from AT_Wmbus_09, and DefReversePulses and ThresholdMax come
 * from AT_Wmbus_10. GetRegisters derives one pulse weight. It also creates a clock, a stop
 * threshold and an event configuration register once each, then passes each one to the registers
 * that depend on it. Those registers therefore use the same object that also sits in the returned
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Events;
using AT.Meters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10
{
    public class RegistersCollection : AT_Wmbus_08.RegistersCollection
    {
        /// <summary>
        /// Hands the pulse-weight list and the optional unsupported-register set to the AT_Wmbus_08
        /// collection unchanged; the inherited AvailablePulseWeights read in GetRegisters comes
        /// from there.
        /// </summary>
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) : base(availablePulseWeights, unsupportedRegisters)
        { }
        /// <summary>
        /// Creates new register objects on every call; nothing is cached here.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            // Only the first available pulse weight is used, turned into a number by
            // WaterMeterPulse.GetPulseWeight. For the AT_Wmbus_10 device that list has one entry,
            // PULSE_333_3_L_PER_IMP. An empty list makes First throw InvalidOperationException.
            var pulseWeight = WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());
            // Kept in a variable because the same instance goes into the list and into DefLeakage,
            // which is built from it and not from the pulse weight.
            AT_Wmbus_09.Registers.ThresholdStop thresholdStop = new AT_Wmbus_09.Registers.ThresholdStop(pulseWeight);
            // This one DeviceEvents instance is shared by every event register below, covering
            // amounts, first occurrences, durations and volume sums, and it is itself included in
            // the list.
            AT_Wmbus_08.Registers.DeviceEvents eventTypeConfigurationProvider = new AT_Wmbus_08.Registers.DeviceEvents();
            // The clock is shared with MonthlyVolume and VolumeHistory and also appears first in
            // the list.
            var clock = new AT_Wmbus_08.Registers.Clock();
            // Volume, flow, threshold and sum registers receive the numeric pulse weight, while
            // configuration, diagnostic and identification registers such as CfgFramePower,
            // PinCode or BootVersion take no arguments. The two entries written as Registers.X
            // resolve to the AT_Wmbus_10 overrides: reverse pulses limited to 1333 to 83333, and
            // the new maximum-threshold default.
            return new IRegister[]
            {
                clock,
                new AT_Wmbus_08.Registers.StandstillDays(),
                new AT_Wmbus_08.Registers.Volume(pulseWeight),
                new AT_Wmbus_08.Registers.ReverseVolume(pulseWeight),
                new Registers.DefReversePulses(pulseWeight),
                new AT_Wmbus_08.Registers.MonthlyVolume(pulseWeight, clock),
                new AT_Wmbus_08.Registers.VolumeHistory(pulseWeight, clock),
                new AT_Wmbus_08.Registers.Flow10Sec(pulseWeight),
                new AT_Wmbus_09.Registers.ThresholdMin(pulseWeight),
                new Registers.ThresholdMax(pulseWeight),
                new AT_Wmbus_08.Registers.FlowVar(pulseWeight),
                thresholdStop,
                new AT_Wmbus_09.Registers.DefLeakage(thresholdStop),
                new AT_Wmbus_08.Registers.CfgFramePower(),
                new AT_Wmbus_08.Registers.CfgFramePeriod(),
                new AT_Wmbus_08.Registers.WmbusFramePower(),
                new AT_Wmbus_08.Registers.WmbusFramePeriod(),
                new AT_Wmbus_08.Registers.WmbusFrameConfiguration(),
                new AT_Wmbus_08.Registers.Ttl(),
                new AT_Wmbus_08.Registers.RssiThreshold(),
                new AT_Wmbus_08.Registers.ActivationDays(),
                new AT_Wmbus_08.Registers.WorkHours(),
                new AT_Wmbus_08.Registers.LogOnDay(),
                eventTypeConfigurationProvider,
                new AT_Wmbus_08.Registers.ExtrAmount(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.ExtrFirstOccurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.BorAmount(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.BorFirstOccurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.WdrAmount(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.WdrFirstOccurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.VoltageFirstOccurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.MagneticFieldDuration(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.MagneticFieldFirstExposure(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.LightExplosureDuration(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.LightExplosureFirstOccurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.DeviceRemoveDuration(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.DeviceRemoveFirstOcurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.Det123Duration(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.Det123FirstOcurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.ReverseVolumeSum(pulseWeight, eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.ReverseVolumeSumFirstOcurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.FlowPeak(pulseWeight),
                new AT_Wmbus_08.Registers.LeakeageFirstOcurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.SumMaxPlus(pulseWeight, eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.SumMaxMinus(pulseWeight, eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.MaxFlowFirstOcurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.Voltages(),
                new AT_Wmbus_08.Registers.DetectorsCurrent(),
                new AT_Wmbus_08.Registers.Temperature(),
                new AT_Wmbus_08.Registers.ClientDeviceNumber(),
                new AT_Wmbus_08.Registers.PinCode(),
                new AT_Wmbus_08.Registers.Control(),
                new AT_Wmbus_08.Registers.BatteryDays(),
                new AT_Wmbus_08.Registers.OsCcal(),
                new AT_Wmbus_08.Registers.DetectorsDiagnostics(),
                new AT_Wmbus_08.Registers.SumMinPlus(pulseWeight, eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.SumMinMinus(pulseWeight, eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.MinFlowFirstOccurence(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.LeakageDuration(eventTypeConfigurationProvider),
                new AT_Wmbus_08.Registers.BootVersion()
            };
        }
    }
}
