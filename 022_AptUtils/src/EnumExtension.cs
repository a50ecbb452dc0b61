/*
 * Returns an enum's declared values as a set, so aliased members with equal values collapse into
 * one.
 */
using System.Collections.Generic;

namespace Apt.Utils {
    public class EnumExtension {

        public static HashSet<TEnum> GetValues<TEnum>() where TEnum : struct {
            return new HashSet<TEnum>(EnumHelper.GetValues<TEnum>());
        }
    }
}
