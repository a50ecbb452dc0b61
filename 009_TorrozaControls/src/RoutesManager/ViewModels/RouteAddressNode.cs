/*
 * A view-model that ties one address node to a route and records its position in that route. Each
 * setter stores the value and raises PropertyChanged under the property's own name, and Name is
 * read-only, taken from the address node.
 */
using GalaSoft.MvvmLight;
using Torroza.Models.Routes;

namespace Torroza.Controls.RoutesManager.ViewModels
{
    public class RouteAddressNode : ViewModelBase, IRouteAddressNode
    {
        private IRoute _route;
        private IAddressNode _addressNode;
        private int _orderNumer;

        public RouteAddressNode(IRoute route, IAddressNode addressNode, int orderNumber)
        {
            this.Route = route;
            this.AddressNode = addressNode;
            this.OrderNumer = orderNumber;
        }

        public IRoute Route
        {
            get { return this._route; }
            set
            {
                this._route = value;
                this.RaisePropertyChanged("Route");
            }
        }

        public IAddressNode AddressNode
        {
            get { return this._addressNode; }
            set
            {
                this._addressNode = value;
                this.RaisePropertyChanged("AddressNode");
            }
        }

        /// <summary>
        /// Returns an empty string while no address node is set, so bindings never receive null.
        /// </summary>
        public string Name
        {
            get
            {
                if (this.AddressNode == null)
                {
                    return "";
                }
                return this.AddressNode.Name;
            }
        }
        
        public int OrderNumer
        {
            get { return this._orderNumer; }
            set
            {
                this._orderNumer = value;
                // The raised name must match the property name exactly as spelled, or bound views
                // will not refresh.
                this.RaisePropertyChanged("OrderNumer");
            }
        }
    }
}
