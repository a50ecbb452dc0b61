using System.Collections.Generic;
using AT.Models.Events;

namespace AT.Events
{
    /// <summary>
    /// Orders event types by name.
    /// </summary>
    public class TypesComparer : IComparer<Types>
    {
        public int Compare(Types x, Types y) => string.CompareOrdinal(x.ToString(), y.ToString());
    }
}
