/*
 * Describes the backward pulse counter of subunit 0, register 18, as a 32-bit integer with a
 * one-litre volume VIF plus the negative-contribution accumulation VIFE, in litres and with a
 * Volume value type. Its overrides return constants that the shared NumberOfPulsesBase and
 * register machinery consume. GetParameters publishes the decoded Value as a Pulse parameter.
 */
using System;

using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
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
    /// Liczba impulsów licznika wstecz
    /// </summary>
    public class NumberOfPulsesBackward1 : NumberOfPulsesBase
    {
        /// <summary>
        /// Values run from 0 to Int32.MaxValue, so a negative 32-bit reading falls outside the
        /// range.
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
            get { return 18; }
        }

        internal override ulong Storage
        {
            get { return 0; }
        }

        internal override ushort Subunit
        {
            get { return 0; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_VOLUME_1L; }
        }

        /// <summary>
        /// This register pairs the one-litre volume VIF with the negative-contribution accumulation
        /// VIFE, while the forward registers use a manufacturer-specific VIF instead.
        /// </summary>
        internal override VifeCombinableTypes? VifeCombinableType
        {
            get { return VifeCombinableTypes.VIFE_ACCUMULATION_NEGATIVE_CONTRIBUTION; }
        }

        internal override Communication.Protocols.Wmbus.Data.Units Unit
        {
            get { return Communication.Protocols.Wmbus.Data.Units.VolumeL; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.Volume; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Tag "1.1" matches NumberOfPulsesForward1 on subunit 0, and NumberOfPulsesBackward2 uses
        /// "3.1" for subunit 1.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.Pulse, Value, "1.1")
            };
        }

    }
}
