/*
 * Places an address node into a route at the position given by OrderNumer.
 */
namespace Torroza.Terminals.Remote.Im4Models.Interfaces
{
    public interface IRouteAddressNode
    {
        IRoute Route { get; set; }

        IAddressNode AddressNode { get; set; }

        int OrderNumer { get; set; }
    }
}
