/*
 * Describes the AT_Wmbus_04 water-meter terminal by reusing the AT_Wmbus_08 device and replacing
 * its identity values: hardware byte 4, software set {4}, device type, available pulse weights and
 * events. It also declares which register numbers and lengths the device lacks. GetRegisters hands
 * the pulse weights and the unsupported list to the AT_Wmbus_04 RegistersCollection, so both lists
 * shape the register set the base class works with. Model is a typed view over the base model
 * value, and both constructors preset it to Universal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices.Models;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;
using Device = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Device;
using DeviceEvents = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.DeviceEvents;
using Pulse = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Pulse;
using RegistersCollection = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.RegistersCollection;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04
{
    public class Device : Wmbus.Terminals.AT_Wmbus_08.Device
    {
        /// <summary>
        /// Each entry pairs a register number with its data length in bytes, e.g. (32, 6) is
        /// register 32 with 6 bytes. The getter builds a new collection on every access.
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return new UnsupportedRegisters
                       {
                           new UnsupportedRegister(3, 4), // czestotliwosc bazowa
                           new UnsupportedRegister(4, 1), // bity czasu pracy
                           new UnsupportedRegister(31, 4), // magnet duration
                           new UnsupportedRegister(32, 6), // magnet count
                           new UnsupportedRegister(33, 4), // previous magnet duration
                           new UnsupportedRegister(34, 6), // previous magnet count
                           new UnsupportedRegister(35, 4), // tamper duration
                           new UnsupportedRegister(36, 6), // tamper count
                           new UnsupportedRegister(37, 4), // previous tamper duration
                           new UnsupportedRegister(38, 6), // previous tamper count
                           new UnsupportedRegister(39, 3), // backflow min
                           new UnsupportedRegister(40, 6), // backflow count
                           new UnsupportedRegister(46, 3), // max flow
                           new UnsupportedRegister(48, 3), // thleakage start
                           new UnsupportedRegister(49, 4), // leakage duration
                           new UnsupportedRegister(57, 3),
                           new UnsupportedRegister(59, 3) // tx delay
                       };
            }
        }

        /// <summary>
        /// Reads and writes the same storage as DeviceBase.Model through casts, so setting either
        /// view changes both.
        /// </summary>
        public AtWmbus04 Model
        {
            get { return (AtWmbus04) ((DeviceBase) this).Model; }
            set { ((DeviceBase) this).Model = value; }
        }

        public Device()
        {
            // Each new instance starts as the Universal model until a caller assigns another one.
            Model = AtWmbus04.Universal;
        }

        public Device(TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold)
        {
            // Passes the threshold to the base and then applies the same Universal default as the
            // parameterless constructor.
            Model = AtWmbus04.Universal;
        }

        public AtWmbus04[] GetAvailableModels()
        {
            // Builds a new array on every call from the values EnumExtensionT reports as available
            // for AtWmbus04.
            return EnumExtensionT<AtWmbus04>.GetAvailableValues().ToArray();
        }

        #region Implementation of DeviceBase

        /// <summary>
        /// Static and shared by all instances, so it holds the same seven pulse weights, from 1 to
        /// 1000 litres per pulse, for every device.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[]
                                                                                             {
                                                                                                 WaterMeterPulseTypes.PULSE_1_L_PER_IMP,
                                                                                                 WaterMeterPulseTypes.PULSE_2_5_L_PER_IMP,
                                                                                                 WaterMeterPulseTypes.PULSE_10_L_PER_IMP,
                                                                                                 WaterMeterPulseTypes.PULSE_25_L_PER_IMP,
                                                                                                 WaterMeterPulseTypes.PULSE_100_L_PER_IMP,
                                                                                                 WaterMeterPulseTypes.PULSE_250_L_PER_IMP,
                                                                                                 WaterMeterPulseTypes.PULSE_1000_L_PER_IMP
                                                                                             };

        protected override IEnumerable<Types> OnGetAvailableEvents()
        {
            return DeviceEvents.StaticAvailableEvents;
        }

        public override byte Hw
        {
            get { return 04; }
        }

        /// <summary>
        /// Created on first read of SupportedSw and then reused by every instance, so the only
        /// accepted software byte is 4.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        public override IEnumerable<byte> SupportedSw
        {
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> {4}); }
        }

        public override global::AT.Models.Devices.Types Type
        {
            get { return global::AT.Models.Devices.Types.AtWmbus04; }
        }

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get { return AvailablePulseWeightsLis; }
        }

        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            // The pulse weights and unsupported registers given here decide which pulse values and
            // registers the collection can use.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }

        public override byte[] GetDataCfgToResetVolumes()
        {
            // Register 18 is set to its default pulse value before the base method builds the
            // configuration data, so the reset data carries that default. The cast throws
            // InvalidCastException if register 18 is not a Pulse.
            var pulse = (Pulse)Registers.GetOrCreateRegister(18);
            pulse.Encode(pulse.DefaultValue);
            return base.GetDataCfgToResetVolumes();
        }


        #endregion
    }
}
