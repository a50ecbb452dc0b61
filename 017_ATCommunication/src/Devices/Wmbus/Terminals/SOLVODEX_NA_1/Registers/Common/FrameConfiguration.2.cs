/*
 * Base for writable, variable-length, manufacturer-specific registers whose value is a list of
 * register numbers. Encoding first checks every entry against the subclass's allowed set.
 * FrameConfigurationHelper then packs the list to Length bytes using NoRegisterValue, and the
 * result goes through Parameter. Decoding unpacks the parameter's raw bytes with the same Length.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class FrameConfiguration : WmbusRegister<IList<byte>>
    {

        /// <summary>
        /// Register numbers that a list entry may hold besides NoRegisterValue.
        /// </summary>
        public abstract ICollection<byte> AvailableRegistersNumbers { get; }
        public abstract byte NoRegisterValue { get; }

        internal FrameConfiguration() { }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32; }
        }

        protected override void ValidateOnEncode(IList<byte> value)
        {
            for (int i = 0; i < value.Count; i++)
            {
                byte registerNumber = value[i];

                // Example: with available {1, 2} and NoRegisterValue 0xFF, the list [1, 0xFF]
                // passes and [3] throws; an empty list passes.
                if (registerNumber != NoRegisterValue && !AvailableRegistersNumbers.Contains(registerNumber))
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override IList<byte> OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
        	return FrameConfigurationHelper.Decode(((byte[])parameter.DataValue), Length);
        }

        protected override byte[] OnEncode(IList<byte> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The bytes returned are read back from Parameter after it has been encoded, not taken
            // from the helper's array.
            byte[] data = FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
            this.Parameter.Encode(data);

            return (byte[])Parameter.DataValue;
        }
    }
}
