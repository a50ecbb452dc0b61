/*
 * Joins a route to an address node with an order number. Dispose clears both references, so the
 * link no longer holds either end.
 */
using Torroza.Models.Routes;

namespace Torroza.Import.Models
{
    class RouteAddressNode: IRouteAddressNode
    {
        #region Non-relationshipes

        public int OrderNumer { get; set; }

        #endregion

        #region Relationshipes

        public IRoute Route { get; set; }

        public IAddressNode AddressNode { get; set; }

        #endregion

        public void Dispose()
        {
            Route = null;
            AddressNode = null;
        }
    }
}
