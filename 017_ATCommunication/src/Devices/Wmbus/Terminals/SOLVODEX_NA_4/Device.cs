/*
 * Describes the SOLVODEX_NA_4 terminal by deriving from SOLVODEX_NA_1.Device, so construction and
 * crypto handling come from the base class. This class supplies its own type value, narrows Model
 * to the SolvoDexNa4 enum, and lists its supported software. Model has no storage of its own: it
 * casts and stores through the base property.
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

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_4
{
    [DeviceClass]
    public class Device : SOLVODEX_NA_1.Device
    {
        #region constructors

        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // default(SolvoDexNa4) is the enum value 0, which becomes the starting model.
            Model = default(SolvoDexNa4);
        }

        /// <summary>
        /// No threshold is passed, so the base parameter's default value is used. The model starts
        /// on the same zero value as in the other public constructor.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, cryptoEngine: cryptoEngine, cryptographicKey: cryptographicKey)
        {
            Model = default(SolvoDexNa4);
        }

        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #endregion constructors

        #region properties

        public override Types Type => Types.SOLVODEX_NA_4;

        /// <summary>
        /// A new member, not an override, so calls through an SOLVODEX_NA_1.Device reference reach
        /// the base property.
        /// </summary>
        public new SolvoDexNa4 Model
        {
            get { return (SolvoDexNa4) base.Model; }
            set { base.Model = value; }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Each call builds a new array from the values EnumExtensionT yields for SolvoDexNa4, so
        /// callers can change it without affecting later calls.
        /// </summary>
        public SolvoDexNa4[] GetAvailableModels() => EnumExtensionT<SolvoDexNa4>.GetAvailableValues().ToArray();
        
        #endregion methods

        private static HashSet<byte> _supportedSw;
        /// <summary>
        /// Created lazily on first access and then reused; the static field is shared by every
        /// SOLVODEX_NA_4 device and holds the single value 13.
        /// </summary>
        public override IEnumerable<byte> SupportedSw => _supportedSw ?? (_supportedSw = new HashSet<byte> {13});
    }
}
