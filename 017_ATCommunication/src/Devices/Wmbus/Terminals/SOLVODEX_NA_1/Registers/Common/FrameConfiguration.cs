/*
 * Base for registers whose value is a list of register numbers, carried as a manufacturer-specific
 * variable-length binary field. Encoding first checks every entry against the subclass's
 * AvailableRegistersNumbers or its NoRegisterValue filler. FrameConfigurationHelper then packs the
 * list into Length bytes, and the Parameter encodes them. Decoding hands the raw bytes and Length
 * back to the helper.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class FrameConfiguration : WmbusRegister<IList<byte>>
    {
        internal FrameConfiguration()
        {
        }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }

        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_VARIABLE_LENGTH; } }

        public override bool IsReadOnly { get { return false; } }

        internal override VariableLengthTypes? VariableLengthType { get { return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32; } }

        public abstract ICollection<byte> AvailableRegistersNumbers { get; }

        public abstract byte NoRegisterValue { get; }

        protected override void ValidateOnEncode(IList<byte> value)
        {
            for (int i = 0; i < value.Count; i++)
            {
                byte item = value[i];
                // An empty list passes. Any other byte throws ArgumentOutOfRangeException: for
                // example, 7 fails when the available set is {1, 2} and NoRegisterValue is 0.
                if (item != NoRegisterValue &&
                    !AvailableRegistersNumbers.Contains(item))
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        #region Overrides of WmbusRegister<IList<byte>>

        public override IList<byte> OnDecode(Parameter parameter)
        {
            return FrameConfigurationHelper.Decode((byte[])parameter.DataValue, Length);
        }

        protected override byte[] OnEncode(IList<byte> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            byte[] bytes = FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
            // The returned bytes are read from Parameter.DataValue after encoding, not taken
            // straight from the helper's array.
            Parameter.Encode(bytes);
            return (byte[])Parameter.DataValue;
        }

        #endregion
    }
}
