/*
 * Holds the group, building, staircase and local address nodes for one address.
 */
using Torroza.Models.Routes;

namespace Torroza.Models.Routes
{
    public interface IAddress
    {
        IAddressNode Group { get; set; }
        IAddressNode Building { get; set; }
        IAddressNode Staircase { get; set; }
        IAddressNode Local { get; set; }
    }
}
