/*
 * Places an address node at a position in a route and exposes it through IRouteAddressNode, whose
 * AddressNode and Route members return the entity references.
 */
using System;
using Torroza.Models.Routes;

namespace Torroza.Database.Local
{
    public class AddressNodeRoute : IRouteAddressNode
    {
        public Nullable<int> OrderNumber { get; set; }
        public Guid Addressnode_Id { get; set; }
        public Guid Route_Id { get; set; }
        public Guid Id { get; set; }
    
        public virtual AddressNode AddressNode { get; set; }
        public virtual Route Route { get; set; }

        IAddressNode IRouteAddressNode.AddressNode
        {
            get { return AddressNode; }
            set { throw new NotImplementedException(); }
        }

        public int OrderNumer
        {
            // A null OrderNumber reads as 0, so through this property it cannot be told from a
            // stored 0; setting always stores a value.
            get { return OrderNumber ?? 0; }
            set { OrderNumber = value; }
        }

        IRoute IRouteAddressNode.Route
        {
            get { return Route; }
            set { throw new NotImplementedException(); }
        }
    }
}
