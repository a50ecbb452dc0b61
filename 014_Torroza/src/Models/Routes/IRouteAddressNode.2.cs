/*
 * Links a route to an address node with an ordering number.
 */
namespace Torroza.Models.Routes
{
    public interface IRouteAddressNode
    {
        IRoute Route { get; set; }
        IAddressNode AddressNode { get; set; }
        int OrderNumer { get; set; }
    }
}
