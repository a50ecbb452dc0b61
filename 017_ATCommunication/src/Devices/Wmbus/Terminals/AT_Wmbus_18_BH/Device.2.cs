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

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_BH
{
    /// <summary>
    /// Vodoměr AT-Wmbus-18-BH
    /// </summary>
    public class Device : AT_Wmbus_18_AH.Device
    {
        /// <summary>
        /// Model zařízení
        /// </summary>
        public new AtWmbus18Bh Model
        {
            // Hides the base Model. The cast throws if the base property holds a model of another
            // type, for example one set through a base reference.
            get { return (AtWmbus18Bh)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        /// <summary>
        /// Typ zařízení
        /// </summary>
        public override Types Type
        {
            get { return Types.AtWmbus18Bh; }
        }

        /// <summary>
        /// Vrací novou instanci zařízení AT-Wmbus-18-BH
        /// </summary>
        /// <param name="timeSynchronizationThreshold">Povolená diference stanoveného a záznamového času</param> 
        /// <param name="cryptoEngine">Instance šifrovacího algoritmu</param>
        /// <param name="cryptographicKey">Šifrovací klíč</param>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            // The AH base constructor has already set the AH model, so this line overwrites it
            // with the BH model.
            Model = AtWmbus18Bh.AtWmbus18Bh_53;
        }


        /// <summary>
        /// Vrací novou instanci zařízení AT-Wmbus-18-BH
        /// </summary>
        /// <param name="cryptoEngine">Instance šifrovacího algoritmu</param>
        /// <param name="cryptographicKey">Šifrovací klíč</param>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(null, cryptoEngine, cryptographicKey)
        {
            // Passing null turns off the time-synchronization check. The protected AH constructor
            // it calls does not set a model, so it is set here.
            Model = AtWmbus18Bh.AtWmbus18Bh_53;
        }


        /// <summary>
        /// Vrací novou instanci zařízení AT-Wmbus-18-BH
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
            // Only firmware version 10 is accepted, where AT-Wmbus-18-AH accepts 9.
            get { return new byte[] { 10 }; }
        }


        /// <summary>
        /// Vrací všechny hmotnosti pulzů, které může vodoměr používat
        /// </summary>
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            // Only 1000 L per pulse. The register set takes the first entry, so adding weights
            // here would not change the scaling.
            get { return new[] { WaterMeterPulseTypes.PULSE_1000_L_PER_IMP }; }
        }


        /// <summary>
        /// Vrací registry, které daný vodoměr buď podporuje nebo nepodporuje
        /// </summary>
        /// <returns>Registry, které daný vodoměr buď podporuje nebo nepodporuje</returns>
        protected override AT_Wmbus_16_1.RegistersCollection GetRegisters()
        {
            // UnsupportedRegisters is not overridden here, so the AH list applies to this device
            // too.
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }
    }
}
