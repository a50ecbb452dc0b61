/*
 * Root of all parameter value types. Each value type exposes its content as an untyped ObjectValue
 * plus an Invalid flag, and this class adds implicit conversions to the numeric, date, day-of-week
 * and byte-array types that all work from ObjectValue. The copy constructor copies the value first
 * and the invalid flag second, through the subclass's own overrides.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public abstract class TypeBase
    {
        public abstract Boolean Invalid { get; set; }
        /// <summary>
        /// True for any non-null value, even when Invalid is set.
        /// </summary>
        public Boolean HasValue { get => ObjectValue != null; }

        protected TypeBase()
        { }
        protected TypeBase(TypeBase value)
        {
            this.ObjectValue = value.ObjectValue;
            this.Invalid = value.Invalid;
        }

        public abstract Object ObjectValue { get; set; }

        public static implicit operator TypeBase(String d) { return new TypeCommon(d); }

        /// <summary>
        /// Goes through the int conversion below, so the numeric value becomes the day number.
        /// </summary>
        public static implicit operator WmbusDayOfWeek(TypeBase d) { return ((WmbusDayOfWeek)(int)d); }

        /// <summary>
        /// Unsigned targets accept a negative value by reinterpreting its signed bits. For example,
        /// -1 becomes ulong.MaxValue. Values outside both ranges make the decimal cast throw
        /// OverflowException.
        /// </summary>
        public static implicit operator ulong(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v >= 0 ? (ulong)v : (ulong)(long)v); }
        /// <summary>
        /// Signed targets accept values above their maximum by reinterpreting unsigned bits. For
        /// example, ulong.MaxValue becomes -1. The same pattern holds for the int, short and sbyte
        /// conversions below.
        /// </summary>
        public static implicit operator long(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v <= long.MaxValue ? (long)v : (long)(ulong)v); }

        public static implicit operator uint(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v >= 0 ? (uint)v : (uint)(int)v); }
        public static implicit operator int(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v <= int.MaxValue ? (int)v : (int)(uint)v); }

        public static implicit operator ushort(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v >= 0 ? (ushort)v : (ushort)(short)v); }
        public static implicit operator short(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v <= 32767 ? (short)v : (short)(ushort)v); }

        public static implicit operator byte(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v >= 0 ? (byte)v : (byte)(sbyte)v); }
        public static implicit operator sbyte(TypeBase d) { var v = Convert.ToDecimal(d.ObjectValue); return (v <= 127 ? (sbyte)v : (sbyte)(byte)v); }

        /// <summary>
        /// Convert.ToDecimal returns 0 for a null ObjectValue, so these non-nullable numeric
        /// conversions give 0 rather than throwing.
        /// </summary>
        public static implicit operator decimal(TypeBase d) { return Convert.ToDecimal(d.ObjectValue); }
        public static implicit operator Decimal?(TypeBase d) { return ((d.ObjectValue == null) ? default(decimal?) : Convert.ToDecimal(d.ObjectValue)); }

        /// <summary>
        /// Unboxing a null ObjectValue to DateTime throws, while the DateTime? form below returns
        /// null.
        /// </summary>
        public static implicit operator DateTime(TypeBase d) { return ((DateTime)d.ObjectValue); }
        public static implicit operator DateTime?(TypeBase d) { return d.ObjectValue == null ? (DateTime?)null : (DateTime?)d.ObjectValue; }

        /// <summary>
        /// Throws InvalidCastException when ObjectValue is not a byte array.
        /// </summary>
        public static implicit operator byte[](TypeBase d) { return (Byte[])d.ObjectValue; }
    }
}
