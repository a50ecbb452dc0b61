using System.Collections.Generic;
using JetBrains.Annotations;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    /// <summary>
    /// Provider for simulate it as enum-like collection
    /// </summary>
    /// <typeparam name="T">Model type</typeparam>
    internal interface IValuesProvider<T>
    {
        /// <summary>
        /// Never null; an empty collection means no values are available.
        /// </summary>
        [NotNull]
        ICollection<T> Values { get; }
    }
}
