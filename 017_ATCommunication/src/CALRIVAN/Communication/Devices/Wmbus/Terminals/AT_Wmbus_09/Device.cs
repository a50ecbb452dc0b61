/*
 * Describes the hardware-9 variant of the AT_Wmbus_08 terminal. It inherits that device's
 * behaviour and replaces only its identity (hardware byte, accepted software bytes, device type
 * and model enum) and its single pulse weight. The register map comes from GetRegisters, which
 * hands the one-entry pulse weight list and the UnsupportedRegisters hook to this namespace's
 * RegistersCollection.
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

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09
{
    public class Device : AT_Wmbus_08.Device
    {
        /// <summary>
        /// Holds exactly one pulse weight; RegistersCollection reads only the first entry, so this
        /// list must not be empty.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[] { WaterMeterPulseTypes.PULSE_33_3_L_PER_IMP };

        /// <summary>
        /// Static, so the set is built on the first read of SupportedSw and then shared by every
        /// instance.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        protected virtual UnsupportedRegisters UnsupportedRegisters => null;

        /// <summary>
        /// Hides the base Model with the AtWmbus09 type; both accessors go through base.Model, so
        /// both views read the same stored value.
        /// </summary>
        public new AtWmbus09 Model
        {
            get => (AtWmbus09)base.Model;
            set => base.Model = value;
        }

        public Device()
        {
            Model = AtWmbus09.AUTO_DETECT;
        }

        public Device(System.TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus09.AUTO_DETECT;
        }

        public AtWmbus09[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus09>.GetAvailableValues().ToArray();
        }

        public override byte Hw => 9;

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                return _supportedSw ?? (_supportedSw = new HashSet<byte>
                        {
                            9
                        });
            }
        }

        public override CALRIVAN.Models.Devices.Types Type => CALRIVAN.Models.Devices.Types.AT_WMBUS_09;

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights => AvailablePulseWeightsLis;

        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
