/*
 * Link entity that places an address node on a route. Its explicit interface members expose the
 * AddressNode and Route navigation references as IAddressNode and IRoute.
 */
namespace Torroza.Database.Local
{
    using System;
    using Torroza.Models.Routes;
    
    public class AddressNodeRoute : IRouteAddressNode
    {
        IAddressNode IRouteAddressNode.AddressNode
        {
            get => this.AddressNode;
            set => throw new NotImplementedException();
        }

        IRoute IRouteAddressNode.Route
        {
            get => this.Route;
            set => throw new NotImplementedException();
        }

        public int OrderNumer { 
            // Reads the nullable OrderNumber column and reports 0 when it is null. Writing stores
            // the value straight into that column.
            get => this.OrderNumber ?? 0; 
            set => this.OrderNumber = value; 
        }
    
        public Nullable<int> OrderNumber { get; set; }
        public System.Guid Addressnode_Id { get; set; }
        public System.Guid Route_Id { get; set; }
        public System.Guid Id { get; set; }
    
        public virtual AddressNode AddressNode { get; set; }
        public virtual Route Route { get; set; }
    }
}
