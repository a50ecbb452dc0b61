/*
 * Builds the register list for this terminal on top of the AT_Wmbus_08 collection, using this
 * terminal's own DefReversePulses, Flow10Sec, ThresholdMin, ThresholdMax and FlowVar in place of
 * the inherited ones. GetRegisters derives one pulse weight from the first available pulse type
 * and hands it to each register constructor that takes one. A single Clock, DeviceEvents and
 * ThresholdStop instance is created first, shared by the registers built from it, and also listed
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Events;
using AT.Meters;
using AT.Enums;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers;
using ThresholdStop = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.ThresholdStop;
using DefLeakage = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DefLeakage;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11
{
    public class RegistersCollection : AT_Wmbus_08.RegistersCollection
    {
        /// <summary>
        /// The pulse types and the unsupported-register settings go straight to the base, and no
        /// extra setup happens here.
        /// </summary>
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
            : base(availablePulseWeights, unsupportedRegisters)
        {
            
        }


        protected override IList<IRegister> GetRegisters()
        {
            // Only the first available pulse type counts. If the collection is empty, First()
            // throws InvalidOperationException, so at least one pulse type must be supplied.
            var pulseWeight = WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());

            // It is created once so that DefLeakage wraps the same instance that also appears in
            // the list.
            var thresholdStop = new ThresholdStop(pulseWeight);
            // This one instance is passed to every event-based register below, so they all share
            // it.
            var deviceEvents = new DeviceEvents();
            // MonthlyVolume and VolumeHistory receive this same clock, which is also the first
            // entry in the list.
            var clock = new Clock();

            // Entries written as Registers.X resolve to this terminal's subclasses, which apply
            // its pulse scaling and limits, and the rest come from the imported namespaces.
            // Replacing one of those with the AT_Wmbus_08 type would bring back the older
            // encoding. The Sum registers get deviceEvents cast to
            // IEventTypeConfigurationProvider, so DeviceEvents must implement that interface or
            // the cast throws InvalidCastException.
            return new IRegister[]
                       {
                           clock,
                           new StandstillDays(),
                           new Volume(pulseWeight),
                           new ReverseVolume(pulseWeight),
                           new Registers.DefReversePulses(pulseWeight),
                           new MonthlyVolume(pulseWeight, clock),
                           new VolumeHistory(pulseWeight, clock),
                           new Registers.Flow10Sec(pulseWeight),
                           new Registers.ThresholdMin(pulseWeight),
                           new Registers.ThresholdMax(pulseWeight),
                           new Registers.FlowVar(pulseWeight),
                           thresholdStop,
                           new DefLeakage(thresholdStop),
                           new CfgFramePower(),
                           new CfgFramePeriod(),
                           new WmbusFramePower(),
                           new WmbusFramePeriod(),
                           new WmbusFrameConfiguration(),
                           new RssiThreshold(),
                           new ActivationDays(),
                           new WorkHours(),
                           new LogOnDay(),

                           deviceEvents,

                           new ExtrAmount(deviceEvents),
                           new ExtrFirstOccurence(deviceEvents),
                           new BorAmount(deviceEvents),
                           new BorFirstOccurence(deviceEvents),
                           new WdrAmount(deviceEvents),
                           new WdrFirstOccurence(deviceEvents),
                           new VoltageFirstOccurence(deviceEvents),
                           new MagneticFieldDuration(deviceEvents),
                           new MagneticFieldFirstExposure(deviceEvents),
                           new LightExplosureDuration(deviceEvents),
                           new LightExplosureFirstOccurence(deviceEvents),
                           new DeviceRemoveDuration(deviceEvents),
                           new DeviceRemoveFirstOcurence(deviceEvents),
                           new Det123Duration(deviceEvents),
                           new Det123FirstOcurence(deviceEvents),
                           new ReverseVolumeSum(pulseWeight, deviceEvents),
                           new ReverseVolumeSumFirstOcurence(deviceEvents),
                           new FlowPeak(pulseWeight),
                           new LeakeageFirstOcurence(deviceEvents),
                           new SumMaxPlus(pulseWeight, (IEventTypeConfigurationProvider)deviceEvents),
                           new SumMaxMinus(pulseWeight, (IEventTypeConfigurationProvider)deviceEvents),
                           new MaxFlowFirstOcurence(deviceEvents),
                           new Voltages(),
                           new DetectorsCurrent(),
                           new Temperature(),
                           new ClientDeviceNumber(),
                           new PinCode(),
                           new Control(),
                           new BatteryDays(),
                           new OsCcal(),
                           new DetectorsDiagnostics(),
                           new SumMinPlus(pulseWeight, (IEventTypeConfigurationProvider)deviceEvents),
                           new SumMinMinus(pulseWeight, (IEventTypeConfigurationProvider)deviceEvents),
                           new MinFlowFirstOccurence(deviceEvents),
                           new LeakageDuration(deviceEvents),
                           new BootVersion()
                       };

        }
    }
}
