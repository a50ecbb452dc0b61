/*
 * Describes the AT_Wmbus_09 terminal on top of the AT_Wmbus_08 device. It fixes the hardware and
 * software type codes and offers a single pulse weight. GetRegisters builds the register
 * collection from that list and the optional unsupported-register set. Both constructors pick the
 * Standard model after the base constructor has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Meters;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09
{
    public class Device : AT_Wmbus_08.Device
    {
        /// <summary>
        /// Returns null here, so the collection gets no unsupported-register set unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual UnsupportedRegisters UnsupportedRegisters => null;

        /// <summary>
        /// Hides the base Model with a typed view: reads cast the base value to AtWmbus09, and
        /// writes store straight into the base property.
        /// </summary>
        public AtWmbus09 Model
        {
            get => (AtWmbus09)((DeviceBase)this).Model;
            set => ((DeviceBase)this).Model = value;
        }
        public Device()
        {
            Model = AtWmbus09.Standard;
        }
        public Device(TimeSpan timeSynchronizationThreshold) : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus09.Standard;
        }

        public AtWmbus09[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus09>.GetAvailableValues().ToArray();
        }

        /// <summary>
        /// A single pulse weight, shared by all instances and returned by AvailablePulseWeights.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[]
        {
            WaterMeterPulseTypes.PULSE_33_3_L_PER_IMP
        };

        public override byte Hw => (byte) Types.AtWmbus09;

        /// <summary>
        /// Created on the first read of SupportedSw and then reused by every instance; it holds
        /// only the same code that Hw reports.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        public override System.Collections.Generic.IEnumerable<byte> SupportedSw
            => _supportedSw ?? (_supportedSw = new HashSet<byte> {(byte) Types.AtWmbus09});

        public override Types Type => Types.AtWmbus09;

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights => AvailablePulseWeightsLis;

        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
