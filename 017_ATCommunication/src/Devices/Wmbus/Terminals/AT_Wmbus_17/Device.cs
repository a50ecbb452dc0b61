using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Procedures.Validators;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17
{
    /// <summary>
    /// Represents the real device.
    /// </summary>
    public class Device : AT_Wmbus_16_1.Device
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="timeSynchronizationThreshold">The time synchronization threshold.</param>
        /// <param name="cryptoEngine">The crypto engine.</param>
        /// <param name="cryptographicKey">The cryptographic key.</param>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : 
            base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // This runs after the base constructor has finished. The protected constructor leaves
            // Model unassigned so that derived devices can set their own model.
            Model = AtWmbus17.AT_WMBUS;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="cryptoEngine">The crypto engine.</param>
        /// <param name="cryptographicKey">The cryptographic key.</param>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(default(TimeSpan?), cryptoEngine, cryptographicKey)
        {
            // Same model as the other public constructor. This one passes a null time
            // synchronization threshold to the base.
            Model = AtWmbus17.AT_WMBUS;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="timeSynchronizationThreshold">The time synchronization threshold.
        /// If time desynchronizes exceeds this interval, 
        /// the time will be adjusted.</param>
        /// <param name="cryptoEngine">The crypto engine.</param>
        /// <param name="cryptographicKey">The cryptographic key.
        /// The length must be the same with the value in Validator.CryptographicKeyLength.</param>
        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : 
            base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// A new array is built on every access. Pulse weight validation is listed before the T1
        /// frame configuration check.
        /// </summary>
        internal override RegistersBeforeWriteValidator[] Validators => 
            new RegistersBeforeWriteValidator[]
            {
                new PulseWeightValidator(),
                new AT_Wmbus_16_1.Procedures.Validators.FrameT1ConfigurationValidator()
            };

        /// <summary>
        /// Gets the weights of the available pulses.
        /// </summary>
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights =>
            new[]
            {
                WaterMeterPulseTypes.PULSE_1_L_PER_IMP, 
                WaterMeterPulseTypes.PULSE_10_L_PER_IMP
            };

	    /// <summary>
        /// Dereferences the AT_WMBUS_17
        /// </summary>
        public new AtWmbus17 Model
        {
            // Reads the single value stored in the base property. Only the getter's return type
            // narrows it to AtWmbus17.
            get
            {
                // Throws InvalidCastException if base.Model holds a model of another type. A null
                // value passes through as null.
                return (AtWmbus17)base.Model;
            }
        
            set
            {
                // The value is stored in the base property, so the base and derived views of Model
                // always share one value.
                ((DeviceBase)this).Model = value;
            }
        }
 
		/// <summary>
		/// Gets the type of the device.
		/// </summary>
		public override Types Type => Types.AtWmbus17;
	    
	    /// <summary>
	    /// Gets the supported S/W versions.
	    /// </summary>
	    public override IEnumerable<byte> SupportedSw => new byte[]{ 6 };

        /// <summary>
        /// Gets the unsupported registers.
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters =>
            new UnsupportedRegisters
            {
                new UnsupportedRegister(RegisterCodes.WaterLeak, 9),
                new UnsupportedRegister(RegisterCodes.Power, 1),
                new UnsupportedRegister(RegisterCodes.MinFlow1, 8),
                new UnsupportedRegister(RegisterCodes.MinFlow2, 6)
            };
	    #endregion
	    
	    #region Methods
        /// <summary>
        /// Gets the registers available in the collection.
        /// </summary>
        /// <returns></returns>
	    protected override AT_Wmbus_16_1.RegistersCollection GetRegisters()
	    {
            // Each call builds a new collection. AvailablePulseWeights and UnsupportedRegisters
            // also create new instances on every access, so nothing is shared between calls.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
	    }
        #endregion
    }
}
