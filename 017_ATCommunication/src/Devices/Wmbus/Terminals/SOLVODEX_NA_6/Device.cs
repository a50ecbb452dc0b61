/*
 * Models the SOLVODEX_NA_6 terminal as a SOLVODEX_NA_1.Device subclass that reuses the base
 * constructors and keeps its model in the base property. It reports its own type, presents Model
 * as SolvoDexNa6 by casting the stored value, and accepts only software value 17. Public
 * constructors begin on the enum's zero member, while the protected one leaves that choice to a
 * subclass.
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

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_6
{
    [DeviceClass]
    public class Device : SOLVODEX_NA_1.Device
    {
        #region constructors

        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // default(SolvoDexNa6) is the enum value 0, so new devices start on that model.
            Model = default(SolvoDexNa6);
        }

        /// <summary>
        /// Because the threshold is skipped through named arguments, the base constructor falls
        /// back to its default for that parameter.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, cryptoEngine: cryptoEngine, cryptographicKey: cryptographicKey)
        {
            Model = default(SolvoDexNa6);
        }

        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #endregion constructors

        #region properties

        public override Types Type => Types.SOLVODEX_NA_6;

        /// <summary>
        /// This hides the base property rather than overriding it, so code holding an
        /// SOLVODEX_NA_1.Device reference reads the base property.
        /// </summary>
        public new SolvoDexNa6 Model
        {
            get { return (SolvoDexNa6) base.Model; }
            set { base.Model = value; }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Builds a new array on every call from the values EnumExtensionT supplies for
        /// SolvoDexNa6.
        /// </summary>
        public SolvoDexNa6[] GetAvailableModels() => EnumExtensionT<SolvoDexNa6>.GetAvailableValues().ToArray();

        #endregion methods

        private static HashSet<byte> _supportedSw;
        /// <summary>
        /// The set is cached in a static field on first use, so all SOLVODEX_NA_6 instances read
        /// one shared set whose single entry is 17.
        /// </summary>
        public override IEnumerable<byte> SupportedSw => _supportedSw ?? (_supportedSw = new HashSet<byte> {17});
    }
}
