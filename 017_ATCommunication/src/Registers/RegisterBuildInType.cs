/*
 * Base for value-type registers with MinValue and MaxValue bounds; ValidateOnEncode passes those
 * bounds and the value to ValidationUtils.ThrowIfIsOutOfRange.
 */
using System;
using Apt.Utils;

namespace AT.Communication.Registers
{
    public abstract class RegisterBuildInType<T> : Register<T>, IRegisterBuildInType<T> where T : struct, IComparable, IEquatable<T>, IComparable<T>, IFormattable
    {
        public abstract T MinValue { get; }
        public abstract T MaxValue { get; }
        protected override void ValidateOnEncode(T value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinValue, MaxValue, value);
        }
    }
}
