/*
 * Describes the AT_WMBUS_19 terminal as a specialization of the AT_Wmbus_16_1 device. It fixes its
 * identity as hardware 7, software 18 and manufacturer code "APA", and offers a single pulse
 * weight. It also lists the registers it does not support. GetRegisters builds the register
 * collection from the pulse weights and the unsupported list. GetReads takes the base reads and
 * marks them unsure when the watermeter register cannot be read.
 */
using System;
using System.Collections.Generic;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices.Models;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19
{
    public class Device : AT_Wmbus_16_1.Device
    {
        /// <summary>
        /// A new array is built on each access, holding a pulse weight check and the frame T1
        /// configuration check reused from AT_Wmbus_16_1.
        /// </summary>
        internal override RegistersBeforeWriteValidator[] Validators => new RegistersBeforeWriteValidator[]
                                                                            {
                                                                                new Procedures.Validators.PulseWeightValidator(), 
                                                                                new AT_Wmbus_16_1.Procedures.Validators.FrameT1ConfigurationValidator()
                                                                            };

        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get
            {
                // Only 100 litres per impulse is offered, and GetRegisters passes this set into
                // the register collection.
                return new[] {WaterMeterPulseTypes.PULSE_100_L_PER_IMP};
            }
        }

        protected override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                // A fresh collection is returned on each read, and GetRegisters hands it to
                // RegistersCollection together with the pulse weights.
                return new UnsupportedRegisters
                           {
                               new UnsupportedRegister(69, 9), 
                               new UnsupportedRegister(141, 1), 
                               new UnsupportedRegister(183, 8), 
                               new UnsupportedRegister(184, 6)
                           };
            }
        }

        public new AtWmbus19 Model { get { return (AtWmbus19)base.Model; } set { base.Model = value; } }
        public override global::AT.Models.Devices.Types Type { get { return global::AT.Models.Devices.Types.AT_WMBUS_19; } }
        public override IEnumerable<byte> SupportedSw { get { return new byte[] { 18 }; } }
        public override byte Hw { get { return 7; } }
        public override string ManufacturerCode { get { return "APA"; } }

        /// <summary>
        /// The public constructors start Model at NotSet, while the protected one leaves Model for
        /// subclasses to set.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus19.NotSet;
        }

        /// <summary>
        /// Passes a null time synchronization threshold to the base constructor.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus19.NotSet;
        }

        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        protected override RegistersCollection GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }

        public override Reads.ReadData[] GetReads(DateTime readDate)
        {
            Reads.ReadData[] reads = base.GetReads(readDate);

            // RegisterCodes resolves to this namespace's class, so the lookup uses code 0xB9
            // rather than the inherited constant.
            IRegister watermeter = Registers.GetReadRegister(RegisterCodes.Watermeter);
            // When the register is missing or flagged with an error, every read from the base is
            // marked unsure; otherwise the base flags stand.
            if (watermeter == null || watermeter.HasError)
            {
                foreach (Reads.ReadData r in reads)
                {
                    r.SureReading = false;
                }
            }

            return reads;
        }
    }
}
