/*
 * A named route, linked to address nodes through the IRouteAddressNode entries in Buildings.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Models.Routes
{
    public interface IRoute
    {
        string Name { get; set; }
        ICollection<IRouteAddressNode> Buildings { get; set; }
    }
}
