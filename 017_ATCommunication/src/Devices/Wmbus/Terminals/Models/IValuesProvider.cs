/*
 * Exposes a collection of T values; without a modifier it is internal.
 */
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    interface IValuesProvider<T>
    {
        ICollection<T> Values { get; }
    }
}
