using System;

namespace JaldaRa.Enum
{
    /// <summary>
    /// Enum określający jednostkę pomiarową.
    /// </summary>
    public enum Jednostki
    {
        /// <summary>
        /// stC has no explicit value, so it takes 11, the value after uA. Add new units only at the
        /// end.
        /// </summary>
        Brak = 0,
        dBm = 1,
        l = 2,
        l_h = 3,
        m3 = 4,
        m3_h = 5,
        min = 6,
        s = 7,
        V = 8,
        us = 9,
        uA = 10,
        /// <summary>
        /// Jednostka o#C (stopień Celciusza)
        /// </summary>
        stC
    }
}
