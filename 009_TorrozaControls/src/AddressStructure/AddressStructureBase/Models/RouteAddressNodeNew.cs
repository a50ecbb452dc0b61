using System;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models
{
    /// <summary>
    /// A copy of a route-to-address link. It lets AddressNode be re-pointed without touching the
    /// source link.
    /// </summary>
    public class RouteAddressNodeNew : IRouteAddressNode
    {
        public RouteAddressNodeNew(IRouteAddressNode routeAddressNode)
        {
            if (routeAddressNode == null)
            {
                throw new ArgumentNullException("routeAddressNode");
            }

            Coppy(routeAddressNode, this);
        }

        public IRoute Route { get; set; }
        public IAddressNode AddressNode { get; set; }
        public int OrderNumer { get; set; }

        private static void Coppy(IRouteAddressNode @from, IRouteAddressNode to)
        {
            if (@from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            // Only a RouteAddressNodeNew can be the target. Any other type throws.
            var toType = to as RouteAddressNodeNew;

            if (toType != null)
            {
                toType.Route = @from.Route;
                toType.AddressNode = @from.AddressNode;
                toType.OrderNumer = @from.OrderNumer;
            }
            else
            {
                throw new ArgumentException("Niepoprawna klasa");
            }
        }
    }
}
