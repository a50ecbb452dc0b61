/*
 * Describes the hardware-10 variant of the AT_Wmbus_08 terminal and mirrors the hardware-9 device.
 * It differs in hardware byte 10, software byte 10, its own model enum and device type, and the
 * single pulse weight PULSE_333_3_L_PER_IMP. GetRegisters passes that one-entry list and the
 * UnsupportedRegisters hook to the hardware-10 RegistersCollection in this namespace.
 */
using System.Collections.Generic;
using System.Linq;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.Registers;
using CALRIVAN.Communication.Registers.Coders;
using CALRIVAN.Cryptography;
using CALRIVAN.Enums;
using CALRIVAN.Models.Devices;
using CALRIVAN.Models.Devices.Models;
using CALRIVAN.Utils;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_10
{
    public class Device : AT_Wmbus_08.Device
    {
        /// <summary>
        /// Holds exactly one weight; the collection takes the first entry, so an empty list would
        /// make First throw.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[] { WaterMeterPulseTypes.PULSE_333_3_L_PER_IMP};

        private static HashSet<byte> _supportedSw;

        protected virtual UnsupportedRegisters UnsupportedRegisters => null;

        /// <summary>
        /// Hides the base Model with the AtWmbus10 type; both accessors go through base.Model, so
        /// code holding the base type sees the same stored value.
        /// </summary>
        public new AtWmbus10 Model
        {
            get => (AtWmbus10)base.Model;
            set => base.Model = value;
        }

        public Device()
        {
            Model = AtWmbus10.AUTO_DETECT;
        }

        public Device(System.TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus10.AUTO_DETECT;
        }

        public AtWmbus10[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus10>.GetAvailableValues().ToArray();
        }

        public override byte Hw => 10;

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // Built on the first read and kept in a static field, so all instances share the
                // one set.
                return _supportedSw ?? (_supportedSw = new HashSet<byte>
                {
                    10
                });
            }
        }

        public override CALRIVAN.Models.Devices.Types Type => CALRIVAN.Models.Devices.Types.AT_WMBUS_10;
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights => AvailablePulseWeightsLis;

        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
