/*
 * Describes the AT_Wmbus_10 terminal as an AT_Wmbus_08 device with its own type codes and models.
 * It offers only the PULSE_333_3_L_PER_IMP pulse weight. GetRegisters passes that weight list and
 * the optional unsupported-register set to this terminal's RegistersCollection, which derives its
 * pulse weight from the first entry. The constructors select AtWmbus10.Standard once the base
 * constructor has finished.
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

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10
{
    public class Device : AT_Wmbus_08.Device
    {
        protected virtual UnsupportedRegisters UnsupportedRegisters => null;
        /// <summary>
        /// Typed view over the base Model: the getter casts the stored value to AtWmbus10, and the
        /// setter writes it back unchanged.
        /// </summary>
        public AtWmbus10 Model
        {
            get => (AtWmbus10)((DeviceBase)this).Model;
            set => ((DeviceBase)this).Model = value;
        }
        public Device()
        {
            Model = AtWmbus10.Standard;
        }
        public Device(TimeSpan timeSynchronizationThreshold) : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus10.Standard;
        }

        public AtWmbus10[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus10>.GetAvailableValues().ToArray();
        }

        /// <summary>
        /// This one-element list is what RegistersCollection later reads with First().
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[]
        {
            WaterMeterPulseTypes.PULSE_333_3_L_PER_IMP
        };

        public override byte Hw => (byte)Types.AtWmbus10;

        /// <summary>
        /// Lazily filled on the first SupportedSw read and cached for all instances; its single
        /// code matches Hw.
        /// </summary>
        private static HashSet<byte> _supportedSw;
        public override System.Collections.Generic.IEnumerable<byte> SupportedSw => _supportedSw ?? (_supportedSw = new HashSet<byte>()
        {
            (byte)Types.AtWmbus10
        });

        public override Types Type => Types.AtWmbus10;

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights => AvailablePulseWeightsLis;

        /// <summary>
        /// Builds a new collection on each call, so no register instance is shared between calls.
        /// </summary>
        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
