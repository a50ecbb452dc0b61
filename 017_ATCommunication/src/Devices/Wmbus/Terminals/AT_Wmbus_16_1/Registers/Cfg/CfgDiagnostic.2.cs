namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers;
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Registers;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Diagnostic register.
    /// </summary>
    public class CfgDiagnostic : FrameConfiguration
    {
        private readonly FrameT1AvailableDataLengthProvider _availableDataLengthProvider;

        private readonly RegistersCollection _collection;

        /// <summary>
        /// Gets the maximum amount of items.
        /// </summary>
        /// <value>
        /// The maximum amount of items.
        /// </value>
        protected override int MaximumAmountOfItems
        {
            get
            {
                return 8;
            }
        }

        /// <summary>
        /// Gets the occupied frame length.
        /// </summary>
        /// <value>
        /// The occupied frame length.
        /// </value>
        internal int OccupiedFrameLength
        {
            get
            {
                // With no value configured, the diagnostics occupy no frame space.
                if (Value == null)
                {
                    return 0;
                }

                return GetOccupiedFrameLength(Value);
            }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                return 8;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public override byte Number
        {
            get
            {
                return 0xB3;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the no register value.
        /// </summary>
        /// <value>
        /// The no register value.
        /// </value>
        public override byte NoRegisterValue
        {
            get
            {
                return 0xFF;
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "1",
            Justification = "It has already validated in other constructor.")]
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

        /// <summary>
        /// Returns the longest single register plus one byte for its number, not the sum of all
        /// registers.
        /// </summary>
        private int GetOccupiedFrameLength(IEnumerable<byte> registersNumbers)
        {
            int result = 0;

            // This iterates the Value property, not the registersNumbers argument, and skips empty
            // slots marked with NoRegisterValue.
            foreach (var register in
                Value.Where(registerNumber => registerNumber != NoRegisterValue)
                    .Select(registerNumber => _collection.GetOrCreateRegister(registerNumber)))
            {
                var length = 1 + register.Length;

                if (length > result)
                {
                    result = length;
                }
            }

            return result;
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        protected override byte[] OnEncode(IList<byte> value)
        {
            // Eight slots are encoded, with unused slots filled with NoRegisterValue.
            return FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
        }

        /// <summary>
        /// Determines whether [is item valid] [the specified register number].
        /// </summary>
        /// <param name="registerNumber">The register number.</param>
        /// <returns>
        ///   <c>true</c> if [is item valid] [the specified register number]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsItemValid(byte registerNumber)
        {
            // 0xFF is accepted alongside the available register numbers because it marks an empty
            // slot.
            var result = AvailableValuesProvider.Values.Contains(registerNumber) || registerNumber == NoRegisterValue;

            return result;
        }
    }
}
