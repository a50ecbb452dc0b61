/*
 * Describes a writable, variable-length, manufacturer-specific register whose value is a list of
 * register numbers. A subclass supplies two things: the allowed numbers, through an
 * IValuesProvider, and a sentinel NoRegisterValue that marks an empty slot. ValidateOnEncode
 * accepts only entries that are either the sentinel or one of the allowed numbers. In both
 * directions the byte layout is handled by FrameConfigurationHelper, which is given the register's
 * Length.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class FrameConfiguration : WmbusRegister<IList<Byte>>
    {
        /// <summary>
        /// Source of the allowed register numbers. It is read on every access to
        /// AvailableRegistersNumbers, so the allowed set always follows the provider rather than a
        /// copy taken at construction.
        /// </summary>
        private readonly IValuesProvider<byte> _availableValuesProvider;

        public abstract byte NoRegisterValue { get; }

        internal FrameConfiguration(IValuesProvider<Byte> availableValuesProvider)
        {
            if (availableValuesProvider == null) throw new ArgumentNullException("availableValuesProvider");

            _availableValuesProvider = availableValuesProvider;
        }

        #region Properties 
        /// <summary>
        /// Регистры доступные для записи в UnitData
        /// </summary>
        public virtual ICollection<Byte> AvailableRegistersNumbers
        {
            get { return _availableValuesProvider.Values; }
        }
        #endregion

        #region Overrides of WmbusRegister<IList<byte>>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        /// <summary>
        /// Является ли регистр только для чтения
        /// </summary>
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
            // An empty list passes. Any entry that is neither the sentinel nor an allowed number
            // throws ArgumentOutOfRangeException with no parameter name. For example, with allowed
            // numbers {1, 2} and a sentinel of 0xFF, the list [1, 0xFF] passes and [1, 3] throws.
            for (int i = 0; i < value.Count; i++)
            {
                var entry = value[i];
                if (entry != NoRegisterValue && !AvailableRegistersNumbers.Contains(entry)) throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Событие на декодирование значения
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override IList<Byte> OnDecode(Parameter parameter)
        {
            return FrameConfigurationHelper.Decode((Byte[])parameter.DataValue, this.Length);
        }

        protected override byte[] OnEncode(IList<byte> value)
        {
            if (null == value) throw new ArgumentNullException("value");

            // The helper receives the list together with Length and the sentinel. Its bytes then
            // pass through Parameter.Encode, and the method returns the parameter's DataValue
            // after that call, not the helper's array itself.
            var result = FrameConfigurationHelper.Encode(value, this.Length, this.NoRegisterValue);

            this.Parameter.Encode(result);

            return (Byte[])this.Parameter.DataValue;
        }
        #endregion
    }
}
