/*
 * Describes the SOLVODEX_NA_2 device as a subclass of the SOLVODEX_NA_1 device, reporting its own
 * type and retyping Model as SolvoDexNa2. Its only supported software version is 0x0B, and the set
 * holding it is built once and shared. GetAvailableModels exposes the model values that
 * EnumExtensionT marks as available.
 */
using System.Collections.Generic;
using System.Linq;

using AT.Models.Devices.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_2
{
    using System;

    using AT.Enums;
    using AT.Prototypes;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    public class Device : SOLVODEX_NA_1.Device
    {
        /// <summary>
        /// This is static, so one set serves all instances once it has been created.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        /// <summary>
        /// Both public constructors reset Model to NotSet, and the second one passes a null
        /// threshold to the base constructor.
        /// </summary>
        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            this.Model = SolvoDexNa2.NotSet;
        }

        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, null, cryptoEngine, cryptographicKey)
        {
            this.Model = SolvoDexNa2.NotSet;
        }

        /// <summary>
        /// Leaves Model as the base constructor set it, for use by subclasses.
        /// </summary>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        public override global::AT.Models.Devices.Types Type => global::AT.Models.Devices.Types.SOLVODEX_NA_2;

        /// <summary>
        /// Hides the base Model and casts its stored value to SolvoDexNa2 when read.
        /// </summary>
        public new SolvoDexNa2 Model
        {
            get { return (SolvoDexNa2)base.Model; } 
            set { base.Model = value; }
        }

        /// <summary>
        /// Lists the values that EnumExtensionT reports as available, not every SolvoDexNa2 member.
        /// </summary>
        public SolvoDexNa2[] GetAvailableModels()
        {
            return EnumExtensionT<SolvoDexNa2>.GetAvailableValues().ToArray();
        }

        public override IEnumerable<byte> SupportedSw
        {
            // The set is created on the first read and reused by every later call.
            get { return _supportedSw ?? (_supportedSw = new HashSet<byte> { 0x0B }); }
        }
    }
}
