/*
 * Links a route to an address node with an order number, and converts values assigned through the
 * interface into the concrete Route and AddressNode types.
 */
namespace Torroza.Terminals.Remote.Models
{
    using Newtonsoft.Json;
    using Torroza.Models.Routes;

    public class RouteAddressNode : IRouteAddressNode
    {
        /// <summary>
        /// Because of this attribute, serialized output of the link carries the address node and
        /// order number but not the route.
        /// </summary>
        [JsonIgnore]
        public Route Route { get; set; }

        public AddressNode AddressNode { get; set; }

        public int OrderNumer { get; set; }

        IRoute IRouteAddressNode.Route
        {
            get => Route;
            // Interface assignment always wraps the value in a new Route, even when it already is
            // one, whereas the constructor reuses a value that is already a Route.
            set => Route = new Route(value);
        }

        IAddressNode IRouteAddressNode.AddressNode
        {
            get => AddressNode;
            set => AddressNode = new AddressNode(value);
        }

        public RouteAddressNode()
        {
            
        }

        public RouteAddressNode(IRoute route, IAddressNode addressNode, int orderNumer)
        {
            Route = route as Route ?? new Route(route);
            OrderNumer = orderNumer;

            // A null address node leaves AddressNode null. A route that is not a Route is wrapped
            // without a null check.
            if (addressNode != null)
            {
                AddressNode = new AddressNode(addressNode);
            }
        }
    }
}
