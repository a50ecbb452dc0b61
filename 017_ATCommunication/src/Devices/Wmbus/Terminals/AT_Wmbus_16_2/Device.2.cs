using AT.Models.Devices;
using AT.Models.Devices.Models;
using System;
using System.Linq;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_2
{
    /// <summary>
    /// Variant of AT_Wmbus_16_1 with its own device type, model and model list.
    /// </summary>
    public class Device : AT_Wmbus_16_1.Device
    {
        #region Properties

        /// <summary>Gets the type (name) of the device.</summary>
        public override Types Type
        {
            get { return Types.AtWmbus162; }
        }

        /// <summary>Gets or sets the specific model type of the device.</summary>
        public new AtWmbus162 Model
        {
            // Hides the base Model rather than overriding it, so code holding a base reference
            // sees the base property. The setter writes ((DeviceBase)this).Model, so both views share one value.
            get { return (AtWmbus162)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        #endregion

        #region Methods

        /// <summary>Gets enumerated array of the available models, supported by this device.</summary>
        public new AtWmbus162[] GetAvailableModels()
        {
            // Like Model, this method hides the base one, and a call through a base reference
            // returns the base list.
            return EnumExtensionT<AtWmbus162>.GetAvailableValues().ToArray();
        }

        #endregion

        #region Constructors

        /// <summary>
        ///   <para>Constructor with Cryptographic support.</para>
        /// </summary>
        /// <param name="timeSynchronizationThreshold"></param>
        /// <exception cref="ArgumentNullException"><paramref name="cryptoEngine" /> is a null reference.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="cryptographicKey" /> is a null reference.</exception>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // Set after the base constructor has run, so this model replaces the one the base
            // chose.
            Model = AtWmbus162.AtWmbus162;
        }

        /// <summary>
        ///   <para>Constructor with Cryptographic support.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="cryptoEngine" /> is a null reference.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="cryptographicKey" /> is a null reference.</exception>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus162.AtWmbus162;
        }

        /// <summary>
        ///   <para>Constructor with Cryptographic support.</para>
        /// </summary>
        /// <param name="timeSynchronizationThreshold"></param>
        /// <exception cref="ArgumentNullException"><paramref name="cryptoEngine" /> is a null reference.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="cryptographicKey" /> is a null reference.</exception>
        public Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // Accepts a null threshold and passes it on unchanged.
            Model = AtWmbus162.AtWmbus162;
        }

        #endregion
    }
}
