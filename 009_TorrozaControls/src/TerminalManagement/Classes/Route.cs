/*
 * Named route holding its buildings as IRouteAddressNode entries, each pointing to an address
 * node.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Controls.TerminalManagement.Classes
{
    class Route : IRoute
    {
        public string Name { get; set; }
        public ICollection<IRouteAddressNode> Buildings { get; set; }
    }
}
