/*
 * Pairs a route with one address node and its position on that route, and Route creates these with
 * positions counting from 1.
 */
using Torroza.Models.Routes;

namespace Torroza.Terminals.Android.Models
{
    internal class RouteAddressNode : IRouteAddressNode
    {
        #region Route
        public IRoute Route { get; set; }
        #endregion Route
        #region AddressNode
        public IAddressNode AddressNode { get; set; }
        #endregion AddressNode
        #region OrderNumer
        public int OrderNumer { get; set; }
        #endregion OrderNumer

        #region Konstruktory

        /// <summary>
        /// No argument is checked, so a null route or address node is stored as given.
        /// </summary>
        public RouteAddressNode(IRoute route, IAddressNode addressNode, int orderNumer)
        {
            Route = route;
            AddressNode = addressNode;
            OrderNumer = orderNumer;
        }

        #endregion Konstruktory
    }
}
