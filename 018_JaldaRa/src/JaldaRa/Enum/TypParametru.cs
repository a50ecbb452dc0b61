using System;
namespace JaldaRa.Enum
{
    /// <summary>
    /// Enum określający typ parametru (Zimna Woda, Ciepła Woda)
    /// </summary>
    public enum TypParametru
    {
        /// <summary>
        /// Zimna woda
        /// </summary>
        Zw = 1,
        /// <summary>
        /// Ciepła woda
        /// </summary>
        Cw = 2
    }
}
