/*
 * Describes the AT-WMBUS-11 water meter terminal as a variant of AT_Wmbus_08.Device. It overrides
 * the identity values (Hw 11, only software 11 supported, and Type), limits pulse weights to a
 * single option and marks register (11, 1) as unsupported. GetRegisters passes the pulse weights
 * and unsupported registers into a new RegistersCollection, so the register set it builds depends
 * on both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Enums;
using AT.Communication.Registers.Coders;
using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11
{
    public class Device : AT_Wmbus_08.Device
    {
        /// <summary>
        /// Single-element array shared by all instances and returned by AvailablePulseWeights.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[] { WaterMeterPulseTypes.PULSE_33_3_L_PER_IMP };
        /// <summary>
        /// A new collection on every read, so changes made by a caller do not carry over to the
        /// next read.
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return new UnsupportedRegisters()
                {
                    new UnsupportedRegister(11,1)
                };
            }
        }

        public new AtWmbus11 Model
        {
            // Casting to DeviceBase reaches the Model stored there, bypassing any Model that
            // AT_Wmbus_08.Device hides it with.
            get { return (AtWmbus11)((DeviceBase)this).Model; }
            set
            {
                ((DeviceBase)this).Model = value;
            }
        }

        public Device()
        {
            Model = AtWmbus11.Wmbus110;
        }

        /// <summary>
        /// Sets the model after the base constructor runs, so Wmbus110 replaces whatever the base
        /// may have chosen.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus11.Wmbus110;
        }

        public AtWmbus11[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus11>.GetAvailableValues().ToArray();
        }

        public override byte Hw
        {
            get{return 11;}
        }

        private static HashSet<byte> _supportedSw;
        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // Built on first read and cached in a static field shared by all instances.
                return _supportedSw ?? (_supportedSw = new HashSet<byte>
                {
                    11
                });
            }
        }

        public override Types Type
        {
            get{return Types.AtWmbus11;}
        }

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get { return AvailablePulseWeightsLis; }
        }

        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            // Builds a fresh collection on each call from the current pulse weights and
            // unsupported registers.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
