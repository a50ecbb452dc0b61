/*
 * Link entry joining one route to one address node, with OrderNumer as the node's position;
 * nothing here checks or renumbers positions.
 */
using Torroza.Models.Routes;

namespace Torroza.Controls.TerminalManagement.Classes
{
    class RouteAddressNode : IRouteAddressNode
    {
        public IRoute Route
        {
            get;
            set;
        }
        public IAddressNode AddressNode
        {
            get;
            set;
        }
        public int OrderNumer
        {
            get;
            set;
        }
    }
}
