/*
 * Builds the AT-Wmbus-01 register list on top of the AT_Wmbus_08 collection, reusing register
 * classes from the AT_Wmbus_07 and AT_Wmbus_08 namespaces. The using aliases pin DeviceEvents to
 * this device's version and pin Temperature, DetectorsDiagnostics and DefReversePulses to the
 * AT_Wmbus_08 versions. Registers that others depend on are created once and passed to each
 * dependent, so every register that reads from a shared instance sees the same object.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Meters;
using DeviceEvents = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers.DeviceEvents;
using Temperature = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Temperature;
using DetectorsDiagnostics = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DetectorsDiagnostics;
using DefReversePulses = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DefReversePulses;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01
{
    /// <summary>
    /// Overrides only GetRegisters; the constructor passes the pulse weights and unsupported
    /// registers straight to the base.
    /// </summary>
    public class RegistersCollection : AT_Wmbus_08.RegistersCollection
    {
        #region Constructors

        /// <summary>
        ///Creates a new instance of the <see cref = "AT_Wmbus_01.RegistersCollection" /> class.
        /// </summary>
        /// <param name="availablePulseWeights"></param>
        /// <param name="unsupportedRegisters">List of unsupported registers</param>
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters)
            : base(availablePulseWeights, unsupportedRegisters)
        {
        }

        #endregion Constructors

        #region Methods

        protected override IList<IRegister> GetRegisters()
        {
            // Every pulse-based register gets the first available weight. Device passes a
            // one-element list, and First throws InvalidOperationException on an empty collection.
            decimal defaultPulseWeight = WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());

            // The same PeriodFlowSec instance is given to FlowSec and DefMaxFlow, both of which
            // read its data.
            PeriodFlowSec periodFlowSec = new PeriodFlowSec();
            PeriodFlowMin periodFlowMin = new PeriodFlowMin();

            PeriodLeakage periodLeakage = new PeriodLeakage();
            // PeriodFlowMin and PeriodLeakage refer to each other, so both are built before either
            // one is linked.
            periodFlowMin.PeriodLeakage = periodLeakage;
            periodLeakage.PeriodFlowMin = periodFlowMin;
            // One DeviceEvents instance is shared by all the event detail registers below, which
            // receive it through their constructors.
            DeviceEvents deviceEvents = new DeviceEvents();

            // Shared by MonthlyVolumePlus and VolumeHistoryPlus, which take it as a constructor
            // argument.
            Clock deviceClock = new Clock();

            // The shared instances are listed here too, alongside the registers that depend on
            // them.
            return new IRegister[]
			{
				deviceClock,
				new Volume(defaultPulseWeight),
				new ReverseVolume(defaultPulseWeight),
				new DefReversePulses(defaultPulseWeight),
				new MonthlyVolumePlus(defaultPulseWeight, deviceClock),
				new VolumeHistoryPlus(defaultPulseWeight, deviceClock),
				new FlowSec(defaultPulseWeight, periodFlowSec),
				periodFlowSec,
				new DefMaxFlow(defaultPulseWeight, periodFlowSec),
				new FlowMin(defaultPulseWeight, periodFlowMin),
				periodFlowMin,
				periodLeakage,
				new CfgFramePower(),
				new CfgFramePeriod(),
				new WmbusFramePower(),
				new WmbusFramePeriod(),
				new WmbusFrameConfiguration(),
				new Ttl(),
				new RssiThreshold(),
				new ActivationDays(),
				new WorkHoursOn(),
				new WorkHoursOff(),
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
				new Det3FailureDuration(deviceEvents),
				new Det3FailureFirstOccurence(deviceEvents),
				new DeviceRemoveDuration(deviceEvents),
				new DeviceRemoveFirstOcurence(deviceEvents),
				new Det12Duration(deviceEvents),
				new Det12FirstOccurence(deviceEvents),
				new ReverseVolumeSum(defaultPulseWeight, deviceEvents),
				new ReverseVolumeSumFirstOcurence(deviceEvents),					
				new LossSumPlus(defaultPulseWeight, deviceEvents),
				new LossSumMinus(defaultPulseWeight, deviceEvents),
				new LossFirstOccurence(deviceEvents),
				new LeakeageFirstOcurence(deviceEvents),
				new SumMaxPlus(defaultPulseWeight, deviceEvents),
				new SumMaxMinus(defaultPulseWeight, deviceEvents),
				new MaxFlowFirstOcurence(deviceEvents),
				new Voltage1(),
				new Voltage2(),
				new DefVoltageThreshold(),
				new Temperature(),
				new ClientDeviceNumber(),
				new PinCode(),
				new BatteryDays(),
				new OsCcal(),
                new DetectorsDiagnostics(),
			};
        }

        #endregion Methods
    }
}
