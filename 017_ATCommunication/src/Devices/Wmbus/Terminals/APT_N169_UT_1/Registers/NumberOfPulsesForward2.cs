/*
 * Describes the forward pulse counter of subunit 1, register 20, as a 32-bit integer with a
 * manufacturer-specific VIF, no unit and an Unknown value type. Its overrides return constants for
 * the shared NumberOfPulsesBase. GetParameters publishes the decoded Value as an
 * AccumulatedTransitions parameter.
 */
using System;

using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Liczba impulsów licznika na przód
    /// </summary>
    public class NumberOfPulsesForward2 : NumberOfPulsesBase
    {
        /// <summary>
        /// Values run from 0 to Int32.MaxValue, so a negative 32-bit reading is outside the range.
        /// </summary>
        public override int MinValue
        {
            get { return 0; }
        }
        public override int MaxValue
        {
            get { return Int32.MaxValue; }
        }

        public override byte Number
        {
            get { return 20; }
        }

        /// <summary>
        /// Zakres adresów w pamięci BCU
        /// </summary>
        internal override ulong Storage
        {
            get { return 0; }
        }

        /// <summary>
        /// Numer podjednostki
        /// </summary>
        internal override ushort Subunit
        {
            get { return 1; }
        }

        /// <summary>
        /// This register declares no unit and an Unknown value type to go with its
        /// manufacturer-specific VIF, while the backward counters declare litres and Volume.
        /// </summary>
        internal override Communication.Protocols.Wmbus.Data.Units Unit
        {
            get { return Communication.Protocols.Wmbus.Data.Units.NoUnit; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.Unknown; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Tag "3.1" is shared with NumberOfPulsesBackward2 on subunit 1. The parameter type
        /// differs: AccumulatedTransitions here, Pulse there.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.AccumulatedTransitions, Value, "3.1")
            };
        }

    }
}
