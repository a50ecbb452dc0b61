/*
 * Register holding a comparable, formattable struct value with minimum and maximum bounds, an
 * Encode method returning success, and the current Value.
 */
using System;

namespace AT.Communication.Registers
{
    public interface IRegisterBuildInType<T> : IRegister
        where T : struct, IComparable, IFormattable
    {        
        T MinValue { get; }

        T MaxValue { get; } 

        bool Encode(T value);

        T Value { get; }
    }
}
