/*
 * A named route whose buildings are address nodes joined through IRouteAddressNode entries.
 */
using System.Collections.Generic;

namespace Torroza.Models.Routes
{
    public interface IRoute
    {
        string Name { get; set; }

        ICollection<IRouteAddressNode> Buildings { get; set; }
    }
}
