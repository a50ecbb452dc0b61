/*
 * Describes the Wmbus-18-AH terminal as a specialization of the AT_Wmbus_16_1 device. It fixes the
 * device type and model, reports software byte 0x09 and a single pulse weight of 100 L per
 * impulse, and marks five register numbers as unsupported. GetRegisters passes the pulse weights
 * and that unsupported list to a register collection, so together these overrides decide which
 * registers the device exposes.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Registers.Coders;
using AT.Models.Devices;
using AT.Prototypes;
using AT.Models.Devices.Models;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_AH
{
    [AssemblyDevice(global::AT.Models.Devices.Types.AT_Wmbus_18_AH, 0x09, 25)]
    [ModelDevice((byte)AtWmbus18Ah.V001, "Wmbus-18-AH")]
    [Serializable]
    public class Device : AT_Wmbus_16_1.Device
    {
        protected override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                // A new collection is built on every get, so no two callers share or alter one
                // instance.
                return new UnsupportedRegisters()
                    {
                        new UnsupportedRegister(0x45,9),
                        new UnsupportedRegister(0x8D, 1),
                        new UnsupportedRegister(0xB7, 8),
                        new UnsupportedRegister(0xB8, 6),
                        new UnsupportedRegister(0xB9, 1),
                    };
            }
        }

        public new AtWmbus18Ah Model { get { return (AtWmbus18Ah)((DeviceBase)this).Model; } set { ((DeviceBase)this).Model = value; } }
        public override global::AT.Models.Devices.Types Type { get { return global::AT.Models.Devices.Types.AT_Wmbus_18_AH; } }

        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, Byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // The public constructors assign the AH model here.
            this.Model = AtWmbus18Ah.V001;
        }
        public Device(CryptoEngineBase cryptoEngine, Byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            this.Model = AtWmbus18Ah.V001;
        }

        /// <summary>
        /// A derived device reaches this constructor by passing a null threshold. Because it
        /// assigns no AH model, the derived class is the only one that sets a model.
        /// </summary>
        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, Byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        public override IEnumerable<byte> SupportedSw { get { return new byte[] { 0x09 }; } }
        public override ICollection<Enums.WaterMeterPulseTypes> AvailablePulseWeights { get { return new[] { Enums.WaterMeterPulseTypes.PULSE_100_L_PER_IMP }; } }

        protected override AT_Wmbus_16_1.RegistersCollection GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
