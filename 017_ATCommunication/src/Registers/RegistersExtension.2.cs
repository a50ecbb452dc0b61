/*
 * Extension methods that look up registers in a list by their number.
 */
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Registers
{
    public static class RegistersExtension
    {
        /// <summary>
        /// Returns 0 for equal numbers, 1 when the register's number is larger and -1 when it is
        /// smaller.
        /// </summary>
        private static int RegisterToNumberComparer(IRegister r, byte n)
        {
            if (r.Number == n)
                return 0;

            if (r.Number > n)
                return 1;

            return -1;
        }

        /// <summary>
        /// A linear scan: it returns the first register with the number, or null, and does not need
        /// a sorted list.
        /// </summary>
        public static IRegister BinarySearch(this IList<IRegister> registers, byte number)
        {
            return registers.FirstOrDefault(r => r.Number == number);
        }

        /// <summary>
        /// Returns every register with the number, in list order, or an empty list when none match.
        /// </summary>
        public static List<IRegister> BinarySearches(this IList<IRegister> registers, byte number)
        {
            return registers.Where(r => r.Number == number).ToList();
        }
    }
}
