/*
 * Describes the AT_Wmbus_17 terminal by reusing the AT_Wmbus_16_1 device and overriding only the
 * settings that differ for this model. Those settings are the validators run before register
 * writes, the two pulse weights offered, the registers marked unsupported, and the model, type and
 * supported software byte. GetRegisters passes the pulse weights and the unsupported-register list
 * to this namespace's RegistersCollection, which builds the register set. The public constructors
 * set Model after the base constructor has run, while the protected one leaves Model to
 * subclasses.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Executors;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Validators;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Procedures.Validators;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices.Models;
using AT.Models.Devices.Types;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17
{
    public class Device : AT_Wmbus_16_1.Device
    {
        /// <summary>
        /// A new array with fresh validator instances is built on every read, so the two validators
        /// never share state between calls.
        /// </summary>
        internal override RegistersBeforeWriteValidator[] Validators => new RegistersBeforeWriteValidator[]
        {
            new PulseWeightValidator(),
            new FrameT1ConfigurationValidator(),
        };

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights =>
            new[] { WaterMeterPulseTypes.PULSE_1_L_PER_IMP, WaterMeterPulseTypes.PULSE_10_L_PER_IMP };

        /// <summary>
        /// These four numbers equal the WaterLeak, Power, MinFlow1 and MinFlow2 codes in
        /// RegisterCodes, and a new list is built on each read.
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters =>
            new UnsupportedRegisters
            {
                new UnsupportedRegister(0x45, 9),
                new UnsupportedRegister(0x8D, 1),
                new UnsupportedRegister(0xB7, 8),
                new UnsupportedRegister(0xB8, 6),
            };

        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus17.WmbusColibri;
        }

        /// <summary>
        /// Passing null selects the protected overload taking TimeSpan?, because null cannot
        /// convert to TimeSpan; that overload sets no model, so Model is assigned here.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : this(null, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus17.WmbusColibri;
        }

        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        /// <summary>
        /// Hides the base Model with a typed view of the same stored value; the getter's cast fails
        /// if a value of another type was stored through DeviceBase.Model.
        /// </summary>
        public new AtWmbus17 Model
        {
            get => (AtWmbus17) ((DeviceBase) this).Model;
            set => ((DeviceBase) this).Model = value;
        }

        public override Types Type => Types.IotWaterMeter;
        public override IEnumerable<byte> SupportedSw => new byte[] { 0x06 };

        #region GetRegisters
        protected override AT_Wmbus_16_1.RegistersCollection GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
        #endregion GetRegisters
    }
}
