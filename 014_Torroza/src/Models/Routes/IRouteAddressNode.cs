/*
 * Join entry linking one route to one address node, with OrderNumer giving its position.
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
