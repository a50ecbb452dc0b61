/*
 * Defines a SOLVODEX_NA_1 terminal variant with its own device type, a model typed as SolvoDexNa5
 * and 0x0E as its only supported software byte. Each public constructor runs the base constructor
 * and then overwrites the model with Universal. The protected constructor leaves the base model in
 * place, so a subclass can choose its own. The typed Model property stores its value in
 * DeviceBase.Model, so base and derived views always show the same model.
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

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_5
{
    /// <summary>
    /// Terminal variant of SOLVODEX_NA_1 with its own type, model and software set.
    /// </summary>
    public class Device : SOLVODEX_NA_1.Device
    {
        /// <summary>
        /// Shared by all instances of this class and left null until the first read of SupportedSw
        /// creates it.
        /// </summary>
        private static HashSet<byte> _supportedSw;
        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa5.Universal;
        }

        /// <summary>
        /// Passing the literal null picks the base constructor that takes a nullable TimeSpan
        /// threshold.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, null, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa5.Universal;
        }

        /// <summary>
        /// Does not assign a model; a subclass using it must set one or keep the base value.
        /// </summary>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        /// <summary>Gets the type (name) of the device.</summary>
        public override Types Type
        {
            get { return Types.SolvoDexNa5; }
        }

        /// <summary>Gets or sets the specific model type of the device.</summary>
        public new SolvoDexNa5 Model
        {
            get { return (SolvoDexNa5)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        public new SolvoDexNa5[] GetAvailableModels()
        {
            // Because this method hides the base one, a call through a base reference returns the
            // base list, not the SolvoDexNa5 values.
            return EnumExtensionT<SolvoDexNa5>.GetAvailableValues().ToArray();
        }

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // The set is created once on first read and reused after that.
                return _supportedSw ?? (_supportedSw = new HashSet<byte> { 0x0E /*14*/ });
            }
        }
    }
}
