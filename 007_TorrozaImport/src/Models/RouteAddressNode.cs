/*
 * Joins a route to an address node at a given position; Dispose drops both references without
 * disposing either object.
 */
using Torroza.Models.Routes;


namespace Torroza.Import.Models
{ 
    internal class RouteAddressNode : IRouteAddressNode
    {       
        public IRoute Route { get; set; }
        public IAddressNode AddressNode { get; set; }
        public int OrderNumer { get; set; }
        
        public void Dispose()
        {
            Route = null;
            AddressNode = null;
        }
    }
}
