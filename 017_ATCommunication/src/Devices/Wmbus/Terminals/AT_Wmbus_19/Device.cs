/*
 * Describes a water meter terminal type that builds on the AT_Wmbus_16_1 device and supplies its
 * own identity values, validators, pulse weights, unsupported registers and register set.
 * GetRegisters passes the pulse weights and unsupported registers to the AT_Wmbus_19
 * RegistersCollection. GetReads takes the reads produced by the base class and keeps them as sure
 * only when the register found under RegisterCodes.Watermeter was read without error.
 */
using System;
using System.Collections.Generic;

using AT.Communication.Reads;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Procedures.Validators;
using AT.Communication.Procedures;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19
{
    public class Device : AT_Wmbus_16_1.Device
    {
        #region Properties

        /// <summary>
        /// A new array is built on every get, with the pulse-weight check listed before the T1
        /// frame configuration check reused from AT_Wmbus_16_1.
        /// </summary>
        internal override RegistersBeforeWriteValidator[] Validators
        {
            get
            {
                return new RegistersBeforeWriteValidator[]
                    {
                        new PulseWeightValidator(),
                        new AT_Wmbus_16_1.Procedures.Validators.FrameT1ConfigurationValidator()
                    };
            }
        }

        /// <summary>
        /// Only one pulse weight is offered, and GetRegisters passes this collection on, so the
        /// register set is built for 100 L per impulse alone.
        /// </summary>
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get
            {
                return new[] { WaterMeterPulseTypes.PULSE_100_L_PER_IMP };
            }
        }

        /// <summary>
        /// A fresh set is returned on each get, and GetRegisters passes it unchanged to the
        /// RegistersCollection.
        /// </summary>
        protected override UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                return new UnsupportedRegisters
                    {
                        new UnsupportedRegister(69, 9),
                        new UnsupportedRegister(141, 1),
                        new UnsupportedRegister(183, 8),
                        new UnsupportedRegister(184, 6)

                    };
            }
        }

        /// <summary>
        /// Hides the base Model with the AtWmbus19 type. The getter casts the stored base value, so
        /// it throws InvalidCastException if another model type was stored. The setter assigns
        /// through a DeviceBase reference so the base property is set instead of this one.
        /// </summary>
        public new AtWmbus19 Model
        {
            get
            {
                return (AtWmbus19)base.Model;
            }
            set
            {
                ((DeviceBase)this).Model = value;
            }
        }

        public override Types Type
        {
            get
            {
                return Types.AtWmbus19;
            }
        }

        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                return new byte[] { 18 };
            }
        }

        public override byte Hw
        {
            get
            {
                return 7;
            }
        }

        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Assigns AtWmbus19.Default after the base constructor has run, replacing any model the
        /// base set.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus19.Default;
        }

        /// <summary>
        /// Same as above, but gives the base a null synchronization threshold.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus19.Default;
        }

        /// <summary>
        /// Does not assign Model, so a derived class using this constructor supplies its own model
        /// or keeps the base value.
        /// </summary>
        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {

        }

        #endregion


        #region Functions

        protected override AT_Wmbus_16_1.RegistersCollection GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }

        /// <summary>
        /// Marks every base read as not sure unless the watermeter register was read and has no
        /// error, and a missing register counts as failure too. With three reads and a watermeter
        /// register whose HasError is true, all three come back with SureReading false. An empty
        /// array is returned unchanged.
        /// </summary>
        public override ReadData[] GetReads(DateTime readDate)
        {
            var reads = base.GetReads(readDate);

            //recalculate sure charges flag
            IRegister registersForChecking =  Registers.GetReadRegister(RegisterCodes.Watermeter); //actual data from watermeter(verno)
            if (registersForChecking != null && !registersForChecking.HasError) //if actual data from watermeter correct
                return reads; // tot case all reads is correct

            //if watermeter contains incorrect values - marks all reads as incorrect
            foreach (var read in reads)
                read.SureReading = false;

            return reads;
        }

        #endregion
    }
}
