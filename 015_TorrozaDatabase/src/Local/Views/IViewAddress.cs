/*
 * Address fields of a view row: group, building, staircase and local, with sortable copies of the
 * address and group plus the building node.
 */
using Torroza.Models.Routes;

namespace Torroza.Database.Local.Views
{
    public interface IViewAddress
    {
        string Group { get; set; }
        string Building { get; set; }
        string Staircase { get; set; }
        string Local { get; set; }
        IAddressNode BuildingAddressNode { get; set; }
        string AddressToSort { get; set; }
        string GroupToSort { get; set; }
    }
}
