using System.Collections.Generic;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus
{
    /// <summary>Orders event types by their numeric value.</summary>
    internal class TypesComparer : IComparer<Types>
    {
        public int Compare(Types x, Types y)
        {
            return x.CompareTo(y);
        }
    }
}
