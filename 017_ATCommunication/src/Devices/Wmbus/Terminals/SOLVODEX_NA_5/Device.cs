/*
 * Defines the SOLVODEX_NA_5 terminal on top of SOLVODEX_NA_1.Device and inherits its constructor
 * logic and state. It overrides the type and the supported software bytes, and it exposes Model as
 * SolvoDexNa5 through a cast over the base property, so there is one underlying value. The public
 * constructors start the model at the enum's zero value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_5
{
    [DeviceClass]
    public class Device : SOLVODEX_NA_1.Device
    {
        #region constructors

        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // default(SolvoDexNa5) is the enum value 0; this is the model a new device starts with.
            Model = default(SolvoDexNa5);
        }

        /// <summary>
        /// This overload omits the synchronization threshold and lets the base constructor's
        /// default for that parameter apply, then sets the same starting model.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, cryptoEngine: cryptoEngine, cryptographicKey: cryptographicKey)
        {
            Model = default(SolvoDexNa5);
        }

        /// <summary>
        /// Unlike the public constructors, this one leaves the model as the base constructor set
        /// it.
        /// </summary>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #endregion constructors

        #region properties

        public override Types Type => Types.SOLVODEX_NA_5;

        /// <summary>
        /// This hides the base property rather than overriding it, so through an
        /// SOLVODEX_NA_1.Device reference the base property is used.
        /// </summary>
        public new SolvoDexNa5 Model
        {
            get { return (SolvoDexNa5) base.Model; }
            set { base.Model = value; }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Returns a fresh array on each call, holding whatever values EnumExtensionT reports for
        /// SolvoDexNa5.
        /// </summary>
        public SolvoDexNa5[] GetAvailableModels() => EnumExtensionT<SolvoDexNa5>.GetAvailableValues().ToArray();

        #endregion methods

        private static HashSet<byte> _supportedSw;
        /// <summary>
        /// The first read creates the set and stores it in a static field; later reads on any
        /// instance return that same one-element set containing 14.
        /// </summary>
        public override IEnumerable<byte> SupportedSw => _supportedSw ?? (_supportedSw = new HashSet<byte> { 14});
    }
}
