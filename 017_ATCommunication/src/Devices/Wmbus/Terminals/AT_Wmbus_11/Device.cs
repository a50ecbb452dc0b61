/*
 * Describes the hardware-11 Wmbus terminal as a variant of the AT_Wmbus_08 device, and the
 * register set it exposes. The device reports hardware 11 and software 11, offers a single pulse
 * weight and marks one register as unsupported. GetRegisters hands the pulse weights and
 * unsupported registers to RegistersCollection, whose own GetRegisters turns the first pulse
 * weight into a decimal that every volume and flow register uses for scaling. A few register
 * objects are built once and passed into the registers that depend on them, so those registers
 * share one instance.
 */
using AT.Models.Devices;
using AT.Models.Devices.Models;
using Apt.Utils;
using Apt.Utils.Conversion;

using System;
using System.Collections.Generic;
using System.Linq;

using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;

using Clock = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Clock;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11
{
    #region Class Device

    public class Device : AT_Wmbus_08.Device
    {
        /// <summary>
        /// Created on the first read of SupportedSw and then shared by every instance, because the
        /// field is static.
        /// </summary>
        private static HashSet<byte> _supportedSw;
        /// <summary>
        /// The only pulse weight this device offers; RegistersCollection.GetRegisters takes the
        /// first entry, so this entry sets the scale of every volume and flow register.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[] {WaterMeterPulseTypes.PULSE_33_3_L_PER_IMP};


        #region Protected members

        /// <summary>
        /// A new collection is built on every read, so callers can't change a shared copy.
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return new UnsupportedRegisters
                {
                    new UnsupportedRegister(11, 1)
                };
            }
        }

        #endregion


        /// <summary>
        /// Hides the base Model with a typed view; callers holding the device as its base type
        /// still get the untyped property.
        /// </summary>
        public new AtWmbus11 Model
        {
            get { return (AtWmbus11) base.Model; }
            set { base.Model = value; }
        }

        /// <summary>
        /// Each constructor runs the base constructor first and then replaces the model with
        /// WmbusT1, so WmbusT1 is the starting model here.
        /// </summary>
        public Device()
        {
            Model = AtWmbus11.WmbusT1;
        }

        public Device(TimeSpan timeSynchronizationThreshold) : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus11.WmbusT1;
        }


        public override byte Hw
        {
            get { return 11; }
        }

        public override IEnumerable<byte> SupportedSw
        {
            // The ?? assignment means the set is built once and the same set is returned
            // afterwards.
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> {11}); }
        }

        public override Types Type
        {
            get { return Types.AtWmbus11; }
        }

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get { return AvailablePulseWeightsLis; }
        }

        /// <summary>
        /// Declared with new, not override, so a call through a base-typed reference runs the base
        /// version and not this list.
        /// </summary>
        public new AtWmbus11[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus11>.GetAvailableValues().ToArray();
        }

        /// <summary>
        /// Passing AvailablePulseWeights and UnsupportedRegisters lets the collection scale its
        /// registers by this device's pulse weight and know which registers the device lacks.
        /// </summary>
        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }

    #endregion


    #region Class RegistersCollection

    /// <summary>
    /// Lists the registers for hardware 11: mostly AT_Wmbus_08 and AT_Wmbus_09 registers, plus
    /// local versions of the reverse-pulse, flow and threshold registers.
    /// </summary>
    public class RegistersCollection : AT_Wmbus_08.RegistersCollection
    {
        public RegistersCollection(ICollection<WaterMeterPulseTypes> availablePulseWeights, UnsupportedRegisters unsupportedRegisters) : base(availablePulseWeights, unsupportedRegisters) {}


        protected override IList<IRegister> GetRegisters()
        {
            // First throws if the collection is empty; with the single entry set by Device, the
            // result is that entry's pulse weight.
            decimal pulseWeight = Meters.WaterMeterPulse.GetPulseWeight(AvailablePulseWeights.First());

            // thresholdStop, events and clock are kept in locals because each is placed in the
            // list and also passed to registers that read from it: DefLeakage from thresholdStop,
            // the history registers from clock, and the event-amount and first-occurrence
            // registers from events.
            var thresholdStop = new AT_Wmbus_09.Registers.ThresholdStop(pulseWeight);
            var events        = new AT_Wmbus_08.Registers.DeviceEvents();
            var clock         = new Clock();
            
            
            // Grouped by kind; the shared instances above appear once as entries and again as
            // constructor arguments.
            return new IRegister[]
            {
                // System registers:
                clock,
                new AT_Wmbus_08.Registers.StandstillDays(),

                // Volume registers:
                new AT_Wmbus_08.Registers.Volume(pulseWeight),
                new AT_Wmbus_08.Registers.ReverseVolume(pulseWeight),
                new Registers.DefReversePulses(pulseWeight),
                new AT_Wmbus_08.Registers.MonthlyVolume(pulseWeight, clock),            // Registers with history:
                new AT_Wmbus_08.Registers.VolumeHistory(pulseWeight, clock),            // All the history registers are in this group.

                // Flow rate registers:
                new Registers.Flow10Sec(pulseWeight),
                new Registers.ThresholdMin(pulseWeight),
                new Registers.ThresholdMax(pulseWeight),
                new Registers.FlowVar(pulseWeight),

                // Leakage registers:
                thresholdStop,
                new AT_Wmbus_09.Registers.DefLeakage(thresholdStop),

                // Wmbus registers:
                new AT_Wmbus_08.Registers.CfgFramePower(),
                new AT_Wmbus_08.Registers.CfgFramePeriod(),
                new AT_Wmbus_08.Registers.WmbusFramePower(),
                new AT_Wmbus_08.Registers.WmbusFramePeriod(),
                new AT_Wmbus_08.Registers.WmbusFrameConfiguration(),
                new AT_Wmbus_08.Registers.RssiThreshold(),
                new AT_Wmbus_08.Registers.ActivationDays(),
                new AT_Wmbus_08.Registers.WorkHours(),

                // Device information:
                new AT_Wmbus_08.Registers.LogOnDay(),

                // Events registers:
                events,
                new AT_Wmbus_08.Registers.ExtrAmount(events),
                new AT_Wmbus_08.Registers.ExtrFirstOccurence(events),
                new AT_Wmbus_08.Registers.BorAmount(events),
                new AT_Wmbus_08.Registers.BorFirstOccurence(events),
                new AT_Wmbus_08.Registers.WdrAmount(events),
                new AT_Wmbus_08.Registers.WdrFirstOccurence(events),
                new AT_Wmbus_08.Registers.VoltageFirstOccurence(events),
                new AT_Wmbus_08.Registers.MagneticFieldDuration(events),
                new AT_Wmbus_08.Registers.MagneticFieldFirstExposure(events),
                new AT_Wmbus_08.Registers.LightExplosureDuration(events),
                new AT_Wmbus_08.Registers.LightExplosureFirstOccurence(events),
                new AT_Wmbus_08.Registers.DeviceRemoveDuration(events),
                new AT_Wmbus_08.Registers.DeviceRemoveFirstOcurence(events),
                new AT_Wmbus_08.Registers.Det123Duration(events),
                new AT_Wmbus_08.Registers.Det123FirstOcurence(events),
                new AT_Wmbus_08.Registers.ReverseVolumeSum(pulseWeight, events),
                new AT_Wmbus_08.Registers.ReverseVolumeSumFirstOcurence(events),
                new AT_Wmbus_08.Registers.FlowPeak(pulseWeight),
                new AT_Wmbus_08.Registers.LeakeageFirstOcurence(events),
                new AT_Wmbus_08.Registers.SumMaxPlus(pulseWeight, events),
                new AT_Wmbus_08.Registers.SumMaxMinus(pulseWeight, events),
                new AT_Wmbus_08.Registers.MaxFlowFirstOcurence(events),
                new AT_Wmbus_08.Registers.Voltages(),
                new AT_Wmbus_08.Registers.DetectorsCurrent(),
                new AT_Wmbus_08.Registers.Temperature(),
                new AT_Wmbus_08.Registers.ClientDeviceNumber(),
                new AT_Wmbus_08.Registers.PinCode(),
                new AT_Wmbus_08.Registers.Control(),
                new AT_Wmbus_08.Registers.BatteryDays(),
                new AT_Wmbus_08.Registers.OsCcal(),
                new AT_Wmbus_08.Registers.DetectorsDiagnostics(),
                new AT_Wmbus_08.Registers.SumMinPlus(pulseWeight, events),
                new AT_Wmbus_08.Registers.SumMinMinus(pulseWeight, events),
                new AT_Wmbus_08.Registers.MinFlowFirstOccurence(events),
                new AT_Wmbus_08.Registers.LeakageDuration(events),
                new AT_Wmbus_08.Registers.BootVersion()
            };
        }
    }

    #endregion
}
