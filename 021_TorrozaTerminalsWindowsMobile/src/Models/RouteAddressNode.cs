/*
 * Links one address node to a route at a given position. The values are set through the
 * constructor, though the properties stay publicly writable.
 */
using Torroza.Models.Routes;

namespace Torroza.Terminals.WindowsMobile.Models
{
    class RouteAddressNode : IRouteAddressNode
    {
        public IRoute Route { get; set; }
        public IAddressNode AddressNode { get; set; }
        public int OrderNumer { get; set; }
        
        public RouteAddressNode(IRoute route, IAddressNode addressNode, int orderNumer) {
            
            Route = route;
            AddressNode = addressNode;
            OrderNumer = orderNumer;
        }
    }
}
