using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Parameters;
using AT.Prototypes;
using Types = AT.Models.Devices.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_AH
{
    /// <summary>
    /// Vodoměr AT-Wmbus-18-AH
    /// </summary>
    public class Device : AT_Wmbus_16_1.Device
    {
        /// <summary>
        /// Registry, které dané zařízení nepodporuje
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters
        {
            // A new collection is built on every access, so changes to a returned instance are not
            // kept. AT-Wmbus-18-BH inherits this list.
            get { return new UnsupportedRegisters{new UnsupportedRegister(0x45, 0x9), new UnsupportedRegister(0x8D, 0x1), new UnsupportedRegister(0xB7, 0x8), new UnsupportedRegister(0xB8, 0x6), new UnsupportedRegister(0xB9, 0x1) }; }
        }


        /// <summary>
        /// Model zařízení
        /// </summary>
        public new AtWmbus18Ah Model
        {
            // Hides the base Model. The cast throws if the base property holds a model of another
            // type.
            get { return (AtWmbus18Ah)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }


        /// <summary>
        /// Typ zařízení
        /// </summary>
        public override Types Type
        {
            get { return Types.AtWmbus18Ah; }
        }


        /// <summary>
        /// Vrací novou instanci zařízení AT-Wmbus-18-AH
        /// </summary>
        /// <param name="timeSynchronizationThreshold">Povolená diference stanoveného a záznamového času</param> 
        /// <param name="cryptoEngine">Instance šifrovacího algoritmu</param>
        /// <param name="cryptographicKey">Šifrovací klíč</param>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // Set after the base constructor has run. The BH subclass then overwrites it with its
            // own model.
            Model = AtWmbus18Ah.AtWmbus18Ah_53;
        }


        /// <summary>
        /// Vrací novou instanci zařízení AT-Wmbus-18-AH
        /// </summary>
        /// <param name="cryptoEngine">Instance šifrovacího algoritmu</param>
        /// <param name="cryptographicKey">Šifrovací klíč</param>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(null, cryptoEngine, cryptographicKey)
        {
            // Passing null turns off the time-synchronization check, as documented on the
            // protected constructor.
            Model = AtWmbus18Ah.AtWmbus18Ah_53;
        }


        /// <summary>
        /// Vrací novou instanci zařízení AT-Wmbus-18-AH
        /// </summary>
        /// <param name="timeSynchronizationThreshold">Povolená diference stanoveného a záznamového času, nebo null, pokud nemá být kontrolováno</param> 
        /// <param name="cryptoEngine">Instance šifrovacího algoritmu</param>
        /// <param name="cryptographicKey">Šifrovací klíč</param>
        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey) { }


        /// <summary>
        /// Vrací všechny SW verze, které parametrizace podporuje
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            // Only firmware version 9 is accepted.
            get { return new byte[] { 9 }; }
        }


        /// <summary>
        /// Vrací všechny hmotnosti pulzů, které může vodoměr používat
        /// </summary>
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            // Only 100 L per pulse. The register set uses this weight for all volume and flow
            // scaling.
            get { return new[] { WaterMeterPulseTypes.PULSE_100_L_PER_IMP }; }
        }


        /// <summary>
        /// Vrací registry, které daný vodoměr buď podporuje nebo nepodporuje
        /// </summary>
        /// <returns>Registry, které daný vodoměr buď podporuje nebo nepodporuje</returns>
        protected override AT_Wmbus_16_1.RegistersCollection GetRegisters()
        {
            // Uses the shared AT-Wmbus-16-1 register set together with this device's
            // unsupported-register list.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
