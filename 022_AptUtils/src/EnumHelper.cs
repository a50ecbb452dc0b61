/*
 * Lists every value of enum T in the order Enum.GetValues returns them. The struct constraint
 * doesn't limit T to enums, and a non-enum T makes Enum.GetValues throw ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace Apt.Utils {
    internal class EnumHelper {
        public static List<T> GetValues<T>() where T : struct {
            Array enumValues = Enum.GetValues(typeof(T));
            List<T> output = new List<T>(enumValues.Length);
            foreach (Object value in enumValues) {
                output.Add((T)value);
            }
            return output;
        }
    }
}
