/*
 * Device type built on the SOLVODEX_NA_1 device: the public constructors set Model to
 * SolvoDexNa2.Universal, the typed Model property reads and writes the base value, and SupportedSw
 * returns a lazily cached set.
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

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_2
{
    /// <summary>
    /// Extends the SOLVODEX_NA_1 device and changes only its type, model enum and supported software
    /// set.
    /// </summary>
    public class Device : SOLVODEX_NA_1.Device
    {
        #region Static properties

        /// <summary>
        /// Static, so all instances share one set; it stays null until SupportedSw is first read.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        #endregion

        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa2.Universal;
        }

        /// <summary>
        /// Passes a null time-synchronization threshold to the base.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, null, cryptoEngine, cryptographicKey)
        {
            Model = SolvoDexNa2.Universal;
        }

        /// <summary>
        /// Leaves Model as the base constructor set it; only derived classes can call this
        /// constructor.
        /// </summary>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #region Overrides of DeviceBase

        public override Types Type => Types.SolvoDexNa2;

        #endregion


        #region Properties

        /// <summary>
        /// Reads and writes the same stored value as DeviceBase.Model, typed as SolvoDexNa2.
        /// </summary>
        public new SolvoDexNa2 Model
        {
            get { return (SolvoDexNa2)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        /// <summary>
        /// Lists the SolvoDexNa2 values that EnumExtensionT reports as available, copied into a new
        /// array on each call.
        /// </summary>
        public SolvoDexNa2[] GetAvailableModels()
        {
            return EnumExtensionT<SolvoDexNa2>.GetAvailableValues().ToArray();
        }

        #endregion


        #region Overrides of DeviceBase

        /// <summary>
        /// The ??= pattern builds the one-element set on first read and returns the cached set
        /// after that.
        /// </summary>
        public override IEnumerable<byte> SupportedSw => _supportedSw ?? (_supportedSw = new HashSet<byte> { 0x0B });

        #endregion
    }
}
