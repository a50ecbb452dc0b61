using System;
using System.Collections.Generic;
using System.Linq;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_4
{
    /// <summary>
    /// Terminal variant of SOLVODEX_NA_1 with its own type, model and software set.
    /// </summary>
    public class Device : SOLVODEX_NA_1.Device
    {
        private static HashSet<byte> _supportedSw;
        /// <summary>
        /// Runs the base constructor first, then replaces its model with SolvoDexNa4.
        /// </summary>
        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa4.Universal;
        }

        /// <summary>
        /// Passes null for the threshold, which binds to the base overload taking TimeSpan?.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, null, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa4.Universal;
        }

        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        /// <summary>Gets the type (name) of the device.</summary>
        public override Types Type
        {
            get { return Types.SolvoDexNa4; }
        }

        /// <summary>Gets or sets the specific model type of the device.</summary>
        public new SolvoDexNa4 Model
        {
            get { return (SolvoDexNa4)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        public new SolvoDexNa4[] GetAvailableModels()
        {
            return EnumExtensionT<SolvoDexNa4>.GetAvailableValues().ToArray();
        }

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // Only 0x0D is listed. The static set is built on first read and shared by every
                // instance of this class.
                return _supportedSw ?? (_supportedSw = new HashSet<byte> { 0x0D /*13*/ });
            }
        }
    }
}
