/*
 * Builds the register list for the AT_Wmbus_04 terminal, reusing the AT_Wmbus_08 collection's
 * constructor and overriding only which registers exist. One instance each of Pulse,
 * ThresholdStop, DeviceEvents and Clock is created and handed to every register that needs it. A
 * value read into one of these shared registers is therefore seen by all its dependants, and the
 * event-related registers all consult the same DeviceEvents.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04
{
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers;

    /// <summary>
    /// The inner using directive sits inside the namespace, so its types win name lookup over
    /// same-named types imported from AT_Wmbus_08.Registers at file level; Volume and FlowPeak here
    /// therefore resolve to this terminal's pulse-aware versions.
    /// </summary>
    public class RegistersCollection : AT_Wmbus_08.RegistersCollection
    {
        public RegistersCollection(
            ICollection<WaterMeterPulseTypes> availablePulseWeights,
            UnsupportedRegisters unsupportedRegisters)
            : base(availablePulseWeights, unsupportedRegisters) { }

        protected override IList<IRegister> GetRegisters()
        {
            // The pulse is built from the base's AvailablePulseWeights, so pulse encoding accepts
            // only those weights.
            var pulse = new Pulse(AvailablePulseWeights);
            // ThresholdStop also takes the pulse and is itself handed to DefLeakage, so the same
            // instance appears both in the list and as that dependency.
            var thresholdStop = new ThresholdStop(pulse);
            // The single DeviceEvents instance is both listed and passed to every occurrence,
            // amount, duration and sum register below.
            var deviceEvents = new DeviceEvents();
            var deviceClock = new Clock();

            return new IRegister[]
            {
                deviceClock,
                new StandstillDays(),
                new Volume(pulse),
                new MonthlyVolume(deviceClock, pulse),
                new VolumeHistory(deviceClock, pulse),
                new Flow10Sec(pulse),
                new ThresholdMin(pulse),
                new ThresholdMax(pulse),
                new FlowVar(pulse),
                thresholdStop,
                new DefLeakage(pulse, thresholdStop),
                new CfgFramePower(),
                new CfgFramePeriod(),
                new WmbusFramePower(),
                new WmbusFramePeriod(),
                new WmbusFrameConfiguration(),
                pulse,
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
                new FlowPeak(pulse),
                new LeakeageFirstOcurence(deviceEvents),
                new SumMaxPlus(pulse, deviceEvents),
                new MaxFlowFirstOcurence(deviceEvents),
                new Temperature(),
                new ClientDeviceNumber(),
                new PinCode(),
                new Control(),
                new BatteryDays(),
                new OsCcal(),
                new SumMinPlus(pulse, deviceEvents),
                new MinFlowFirstOccurence(deviceEvents),
                new LeakageDuration(deviceEvents),
                new BootVersion()
            };
        }
    }
}
