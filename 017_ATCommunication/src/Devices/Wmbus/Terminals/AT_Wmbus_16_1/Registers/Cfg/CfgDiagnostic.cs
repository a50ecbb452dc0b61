/*
 * Represents the writable 8-byte register 0xb3, which lists up to 8 register numbers, with 0xff
 * marking an empty slot. A number is valid if the injected provider offers it or if it is 0xff.
 * Encoding goes through FrameConfigurationHelper with the same length and marker.
 * OccupiedFrameLength finds the largest single entry a listed register needs, looking registers up
 * through the shared RegistersCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgDiagnostic : FrameConfiguration
    {
        private readonly FrameT1AvailableDataLengthProvider _availableDataLengthProvider;
        private readonly RegistersCollection _collection;

        protected override int MaximumAmountOfItems
        {
            get { return 8; }
        }

        /// <summary>
        /// Returns 0 when no value has been set. Otherwise it returns the length of the largest
        /// single entry, not the total.
        /// </summary>
        internal int OccupiedFrameLength
        {
            get
            {
                if (Value == null)
                {
                    return 0;
                }

                return GetOccupiedFrameLength(Value);
            }
        }

        public override byte Length
        {
            get { return 8; }
            set { }
        }

        public override byte Number
        {
            get { return 0xb3; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override byte NoRegisterValue
        {
            get { return 0xff; }
        }

        /// <summary>
        /// A collection is required because OccupiedFrameLength looks up each listed register's
        /// length in it.
        /// </summary>
        internal CfgDiagnostic(IValuesProvider<byte> availableValuesProvider, RegistersCollection collection)
            : base(availableValuesProvider)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            _collection = collection;
            _availableDataLengthProvider = new FrameT1AvailableDataLengthProvider();
        }

        private int GetOccupiedFrameLength(IEnumerable<byte> registersNumbers)
        {
            int maxDataLength = 0;

            // The loop walks Value rather than the registersNumbers argument.
            foreach (byte registerNumber in Value)
            {
                if (registerNumber == NoRegisterValue)
                {
                    continue;
                }

                IRegister register = _collection.GetOrCreateRegister(registerNumber);
                // Each entry needs one byte plus the register's data. For example, registers of
                // length 4 and 16 give a result of 17.
                int registerDataLength = 1 + register.Length;
                if (registerDataLength > maxDataLength)
                {
                    maxDataLength = registerDataLength;
                }
            }

            return maxDataLength;
        }

        protected override byte[] OnEncode(IList<byte> value)
        {
            return FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
        }

        protected override bool IsItemValid(byte registerNumber)
        {
            // Unlike the base IsValid, 0xff is accepted here even when the provider does not list
            // it.
            return AvailableValuesProvider.Values.Contains(registerNumber) || registerNumber == NoRegisterValue;
        }
    }
}
