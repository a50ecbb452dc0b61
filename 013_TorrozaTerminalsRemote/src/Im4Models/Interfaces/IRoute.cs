using System;
using System.Collections.Generic;

namespace Torroza.Terminals.Remote.Im4Models.Interfaces
{
    /// <summary>
    /// Buildings holds the top-level address nodes, each with its OrderNumer.
    /// </summary>
    public interface IRoute
    {
        /// <summary>
        /// Primary key
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Маршруты
        /// </summary>
        ICollection<IRouteAddressNode> Buildings { get; set; }
    }
}
