/*
 * Base for registers holding a numeric struct value with subclass-defined MinValue and MaxValue
 * bounds. Encode validation rejects values outside those bounds through
 * ValidationUtils.ThrowIfIsOutOfRange.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterBuildInType<T> : WmbusRegister<T>, IRegisterBuildInType<T> where T : struct, IComparable, IFormattable
    {
        public abstract T MinValue { get; }
        public abstract T MaxValue { get; }

        protected override void ValidateOnEncode(T value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(this.MinValue, this.MaxValue, value);
        }
    }
}
