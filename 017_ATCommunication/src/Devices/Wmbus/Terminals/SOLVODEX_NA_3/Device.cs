/*
 * Describes the SOLVODEX_NA_3 terminal as a subclass of SOLVODEX_NA_1.Device, keeping its
 * construction and crypto setup and changing only the reported type, the model enum and the
 * supported software set. Model reads and writes the base property, so a base reference and this
 * class see the same stored value, viewed as SolvoDexNa3 here.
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

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_3
{
    [DeviceClass]
    public class Device : SOLVODEX_NA_1.Device
    {
        #region constructors

        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // Starts the device on the SolvoDexNa3 member with value 0, which default() yields.
            Model = default(SolvoDexNa3);
        }

        /// <summary>
        /// The threshold argument is left out, so the base constructor's default for that parameter
        /// applies, and the model still starts at the zero value.
        /// </summary>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, cryptoEngine: cryptoEngine, cryptographicKey: cryptographicKey)
        {
            Model = default(SolvoDexNa3);
        }

        /// <summary>
        /// Sets no model, so a subclass chaining here chooses its own starting value.
        /// </summary>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(softwareType, timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #endregion constructors

        #region properties

        public override Types Type => Types.SOLVODEX_NA_3;

        /// <summary>
        /// Hidden with new, so an SOLVODEX_NA_1.Device reference still reads the base property.
        /// </summary>
        public new SolvoDexNa3 Model
        {
            get { return (SolvoDexNa3) base.Model; }
            set { base.Model = value; }
        }

        #endregion properties

        #region methods

        public SolvoDexNa3[] GetAvailableModels() => EnumExtensionT<SolvoDexNa3>.GetAvailableValues().ToArray();
        
        #endregion methods

        private static HashSet<byte> _supportedSw;
        /// <summary>
        /// The set is built on the first read and kept in a static field, so all instances of this
        /// class share one set whose only entry is 12.
        /// </summary>
        public override IEnumerable<byte> SupportedSw => _supportedSw ?? (_supportedSw = new HashSet<byte> {12});
    }
}
