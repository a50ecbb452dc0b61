/*
 * Defines a SOLVODEX_NA_1 terminal variant that reports type SolvoDexNa6, types its model as
 * SolvoDexNa6 and lists 0x11 as its only supported software byte. The public constructors run the
 * base constructor and then set the model to Universal; the protected one keeps the base model for
 * subclasses. Model reads and writes DeviceBase.Model, so both views share one stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_6
{
    /// <summary>
    /// Terminal variant of SOLVODEX_NA_1 with its own type, model and software set.
    /// </summary>
    public class Device : SOLVODEX_NA_1.Device
    {
        /// <summary>
        /// Static set shared by all instances; created lazily by SupportedSw.
        /// </summary>
        private static HashSet<byte> _supportedSw;
        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa6.Universal;
        }

        /// <summary>
        /// The null threshold resolves to the base overload taking a nullable TimeSpan.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, null, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa6.Universal;
        }

        /// <summary>
        /// Leaves the model as the base constructor set it.
        /// </summary>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        public override Types Type
        {
            get { return Types.SolvoDexNa6; }
        }

        /// <summary>
        /// Hides the base Model; the setter writes through DeviceBase, so a base reference sees the
        /// same value.
        /// </summary>
        public new SolvoDexNa6 Model
        {
            get { return (SolvoDexNa6)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        public new SolvoDexNa6[] GetAvailableModels()
        {
            // Hidden with new, so calls through a base reference get the base list.
            return EnumExtensionT<SolvoDexNa6>.GetAvailableValues().ToArray();
        }

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // Created on first read, then the same set is returned each time.
                return _supportedSw ?? (_supportedSw = new HashSet<byte> { 0x11 /*17*/ });
            }
        }
    }
}
