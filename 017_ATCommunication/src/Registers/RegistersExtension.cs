using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Registers
{
    /// <summary>
    /// Implements methods for searching instance of register in generic list. 
    /// </summary>
    public static class RegistersExtension
    {
        /// <summary>
        /// Orders a register against a number: 0 when equal, 1 when the register number is higher,
        /// -1 when lower.
        /// </summary>
        private static int RegisterToNumberComparer(IRegister r, byte n)
        {
            if (r.Number == n)
            { return 0; }

            if (r.Number > n)
            { return 1; }

            return -1;
        }

        /// <summary>
        /// Search instance of register.
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static IRegister BinarySearch(IList<IRegister> registers, byte number)
        {
            // A linear scan that returns the first match or null, so the list need not be sorted;
            // a null list throws ArgumentNullException.
            return registers.FirstOrDefault(r => r.Number == number);
        }

        /// <summary>
        /// Search instance of register. Makes possible return more
        /// than one instances of register.
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static List<IRegister> BinarySearches(IList<IRegister> registers, byte number)
        {
            // All registers with this number, in list order; an empty list when there are none.
            return registers.Where(r => r.Number == number).ToList();
        }
    }
}
