/*
 * Converts between integer bit masks and collections of flag values of enum T. It uses a set of
 * T's values that the static constructor caches once per T. Masks go through Convert.ToInt32, so
 * values outside Int32 range throw OverflowException.
 */
using System;
using System.Collections.Generic;

namespace Apt.Utils {
    public class EnumExtensionT<T> where T : struct
    {
        private static readonly ICollection<T> EnumValues;

        static EnumExtensionT() {
            EnumValues = EnumExtension.GetValues<T>();
        }

        public static IEnumerable<T> GetAvailableValues() {
            return EnumValues;
        }

        public static ICollection<T> GetValues(uint value) {
            return GetValues((object)value);
        }

        public static ICollection<T> GetValues(ushort value) {
            return GetValues((object)value);
        }

        public static ICollection<T> GetValues(byte value) {
            return GetValues((object)value);
        }

        /// <summary>
        /// Returns each enum value that shares at least one bit with the mask; the greater-than
        /// test skips a zero member. Example: with A=1, B=2, C=4 and mask 5, the result holds A and
        /// C, plus any combined member such as one equal to 5.
        /// </summary>
        private static ICollection<T> GetValues(object value) {
            Int32 val = Convert.ToInt32(value);
            List<T> flags = new List<T>();
            foreach (T flag in EnumValues) {
                Int32 flagValue = Convert.ToInt32(flag);
                if ((val & flagValue) > 0) {
                    flags.Add(flag);
                }
            }
            return flags;
        }

        /// <summary>
        /// ORs the flags together; an empty sequence gives 0.
        /// </summary>
        public static UInt16 ToUInt16(IEnumerable<T> flags) {
            UInt16 val = default(UInt16);
            foreach (T flag in flags) {
                Int32 flagValue = Convert.ToInt32(flag);
                val |= (UInt16)flagValue;
            }
            return val;
        }

        public static Byte ToByte(IEnumerable<T> flags) {
            Byte val = default(Byte);
            foreach (T flag in flags) {
                Int32 flagValue = Convert.ToInt32(flag);
                val |= (Byte)flagValue;
            }
            return val;
        }

        /// <summary>
        /// Tests with a nonzero check, unlike GetValues, so a flag using the Int32 sign bit still
        /// counts as set here.
        /// </summary>
        public static Boolean IsSet(T flag, Enum value) {
            Int32 intVal = Convert.ToInt32(value);
            Int32 intFlag = Convert.ToInt32(flag);
            return (intVal & intFlag) != 0;
        }

        public static Boolean IsSet(T flag, Byte value) {
            Int32 intFlag = Convert.ToInt32(flag);
            return (value & intFlag) != 0;
        }

        public static Boolean IsSet(T flag, UInt16 value) {
            Int32 intFlag = Convert.ToInt32(flag);
            return (value & intFlag) != 0;
        }
    }
}
