/*
 * Base for registers that hold a single struct value, such as byte or decimal, with bounds
 * supplied by the subclass. Before encoding, the value is checked against MinValue and MaxValue
 * through ValidationUtils.ThrowIfIsOutOfRange.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterBuildInType<T> : WmbusRegister<T>, IRegisterBuildInType<T>
        where T : struct, IComparable, IFormattable
    {
        #region Implementation of IRegisterBuildInType<T>

        public abstract T MinValue { get; }
        public abstract T MaxValue { get; }

        #endregion

        protected override void ValidateOnEncode(T value)
        {
            Utils.ValidationUtils.ThrowIfIsOutOfRange(MinValue, MaxValue, value);
        }
    }
}
