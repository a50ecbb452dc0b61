/*
 * Builds the ordered register map for the hardware-10 terminal. It uses the same sixty positions
 * as the hardware-9 map and the same shared clock, stop threshold and event configuration. Only
 * the reverse-pulse register at A4 and the maximum threshold at A9 use hardware-10 classes. A8,
 * A11 and A12 reuse the hardware-9 classes, and the pulse weight comes from the
 * PULSE_333_3_L_PER_IMP entry that the hardware-10 device supplies.
 */
using System.Collections.Generic;
using System.Linq;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Communication.Registers.Coders;
using CALRIVAN.Enums;
using CALRIVAN.Meters;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10
{
    public class RegistersCollection : AT_Wmbus_08.RegistersCollection
    {
        /// <summary>
        /// Hands both arguments unchanged to the AT_Wmbus_08 collection; GetRegisters later reads
        /// AvailablePulseWeights.
        /// </summary>
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) : base(availablePulseWeights, unsupportedRegisters)
        {
        }

        /// <summary>
        /// Each call builds a new array of new registers, A0 to A59. Array position matches the
        /// trailing label, so an insertion renumbers every later entry.
        /// </summary>
        protected override IList<IRegister> GetRegisters()
        {
            // Takes only the first pulse weight; First throws if the collection is empty.
            var pulseWeight = WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());
            // Reuses the hardware-9 stop threshold. This one instance is placed at A11 and passed
            // to the hardware-9 leakage register at A12.
            var stopThreshold = new AT_Wmbus_09.Registers.ThresholdStop(pulseWeight);
            // Shared by A23 and by the event registers at A24 to A40, A42 to A45 and A55 to A58.
            var eventConfiguration = new DeviceEvents();
            // Placed at A0 and also given to the monthly volume and volume history registers at A5
            // and A6.
            var date = new Clock();

            // A4, A8, A9, A11 and A12 are fully qualified. Several of these class names exist in
            // both imported register namespaces, and the qualifier fixes which variant each
            // position uses.
            return new IRegister[]
            {
                date, // A0
                new StandstillDays(), // A1
                new Volume(pulseWeight), // A2
                new ReverseVolume(pulseWeight),  // A3
                new AT_Wmbus_10.Registers.DefReversePulses(pulseWeight),   // A4
                new MonthlyVolume(pulseWeight, date), // A5
                new VolumeHistory(pulseWeight, date), // A6
                new Flow10Sec(pulseWeight), // A7
                new AT_Wmbus_09.Registers.ThresholdMin(pulseWeight), // A8
                new AT_Wmbus_10.Registers.ThresholdMax(pulseWeight), // A9
                new FlowVar(pulseWeight), // A10
                stopThreshold, // A11
                new AT_Wmbus_09.Registers.DefLeakage(stopThreshold), // A12
                new CfgFramePower(), // A13
                new CfgFramePeriod(), // A14
                new WmbusFramePower(), // A15
                new WmbusFramePeriod(), // A16
                new WmbusFrameConfiguration(), // A17
                new Ttl(), // A18
                new RssiThreshold(), // A19
                new ActivationDays(), // A20
                new WorkHours(), // A21
                new LogOnDay(), // A22
                eventConfiguration, // A23
                new ExtrAmount(eventConfiguration), // A24
                new ExtrFirstOccurence(eventConfiguration), // A25
                new BorAmount(eventConfiguration), // A26
                new BorFirstOccurence(eventConfiguration), // A27
                new WdrAmount(eventConfiguration), // A28
                new WdrFirstOccurence(eventConfiguration), // A29
                new VoltageFirstOccurence(eventConfiguration), // A30
                new MagneticFieldDuration(eventConfiguration), // A31
                new MagneticFieldFirstExposure(eventConfiguration), // A32
                new LightExplosureDuration(eventConfiguration), // A33
                new LightExplosureFirstOccurence(eventConfiguration), // A34
                new DeviceRemoveDuration(eventConfiguration), // A35
                new DeviceRemoveFirstOcurence(eventConfiguration), // A36
                new Det123Duration(eventConfiguration), // A37
                new Det123FirstOcurence(eventConfiguration), // A38
                new ReverseVolumeSum(pulseWeight, eventConfiguration), // A39
                new ReverseVolumeSumFirstOcurence(eventConfiguration), // A40
                new FlowPeak(pulseWeight), // A41
                new LeakeageFirstOcurence(eventConfiguration), // A42
                new SumMaxPlus(pulseWeight, eventConfiguration), // A43
                new SumMaxMinus(pulseWeight, eventConfiguration), // A44
                new MaxFlowFirstOcurence(eventConfiguration), // A45
                new Voltages(), // A46
                new DetectorsCurrent(), // A47
                new Temperature(), // A48
                new ClientDeviceNumber(), // A49
                new PinCode(), // A50
                new Control(), // A51
                new BatteryDays(), // A52
                new OsCcal(), // A53
                new DetectorsDiagnostics(), // A54
                new SumMinPlus(pulseWeight, eventConfiguration), // A55
                new SumMinMinus(pulseWeight, eventConfiguration), // A56
                new MinFlowFirstOccurence(eventConfiguration),  // A57
                new LeakageDuration(eventConfiguration), // A58
                new BootVersion() // A59
           };
        }
    }
}
