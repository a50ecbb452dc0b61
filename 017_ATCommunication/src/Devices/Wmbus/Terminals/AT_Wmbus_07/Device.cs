/*
 * Describes the AT_Wmbus_07 terminal on top of the AT_Wmbus_08 device. It keeps the parent's
 * behaviour but swaps in its own register set, event list, hardware and software identifiers and a
 * single pulse weight. The register set is built by RegistersCollection from that pulse-weight
 * list and the unsupported-register entry. The event list comes from the static map in
 * Registers.DeviceEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers;
using AT.Communication.Devices.Wmbus.Terminals.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices.Models;
using Apt.Utils;
using Apt.Utils.Conversion;
using DeviceEvents = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers.DeviceEvents;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07
{
    /// <summary>Terminal AT_Wmbus_07.</summary>
    public class Device : AT_Wmbus_08.Device
    {
        /// <summary>
        /// Single-entry list shared by GetRegisters and AvailablePulseWeights. RegistersCollection
        /// reads only its first entry to size every volume register.
        /// </summary>
        private static readonly ICollection<WaterMeterPulseTypes> AvailablePulseWeightsLis = new[]
                                                                                            {
                                                                                                WaterMeterPulseTypes.PULSE_2_5_L_PER_IMP
                                                                                            };

        private static HashSet<byte> _supportedSw;

        #region AT_Wmbus_08.Device override members

        protected override RegistersCollectionHeaderA0 GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeightsLis, UnsupportedRegisters);
        }

        #endregion
        #region Overrides of Device

        /// <summary>
        /// Expression-bodied, so each read builds a new collection holding one
        /// UnsupportedRegister(1, 1) entry.
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters
            => new UnsupportedRegisters {new UnsupportedRegister(1, 1)};

        /// <summary>Device model</summary>
        public new AtWmbus07 Model
        {
            // Hides the base Model but reads and writes the same DeviceBase value, so the typed
            // and untyped views never disagree.
            get => (AtWmbus07) ((DeviceBase)this).Model;
            set { ((DeviceBase)this).Model = value; }
        }

        public Device()
        {
            // Both constructors set the same default model once the base constructor has run.
            Model = AtWmbus07.HM_V1_10;
        }

        public Device(TimeSpan timeSynchronizationThreshold)
            : base(timeSynchronizationThreshold)
        {
            Model = AtWmbus07.HM_V1_10;
        }

        public AtWmbus07[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus07>.GetAvailableValues().ToArray();
        }

        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents() => DeviceEvents.StaticAvailableEvents;

        public override byte Hw => 2;

        public override IEnumerable<byte> SupportedSw
        {
            // Built on first read and kept in a static field, so every instance returns the same
            // set containing only software 2.
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> {2}); }
        }

        public override AT.Models.Devices.Types Type => AT.Models.Devices.Types.AtWmbus07;

        #endregion
        #region Overrides of Device

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights => AvailablePulseWeightsLis;

        /// <summary>
        /// Resetting volumes through configuration data is not offered for this terminal; any
        /// caller gets NotSupportedException.
        /// </summary>
        public override byte[] GetDataCfgToResetVolumes() => throw new NotSupportedException();

        #endregion
    }
}
