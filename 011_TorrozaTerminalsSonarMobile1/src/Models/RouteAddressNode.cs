/*
 * Holder linking a route, one of its address nodes and that node's position, which Route assigns
 * starting at 1.
 */
namespace Torroza.Terminals.SonarMobile1.Models
{
    using Torroza.Models.Routes;

    class RouteAddressNode : IRouteAddressNode
    {
        public IRoute Route { get; set; }

        public IAddressNode AddressNode { get; set; }

        public int OrderNumer { get; set; }

        public RouteAddressNode(IRoute route, IAddressNode addressNode, int orderNumer)
        {
            this.Route = route;
            this.AddressNode = addressNode;
            this.OrderNumer = orderNumer;
        }
    }
}
