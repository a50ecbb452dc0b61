/*
 * Data holder for an address made of four nodes (group, building, staircase and local), exposed
 * through IAddress.
 */
using Torroza.Models.Routes;

namespace Torroza.Files.Export.Classes
{
    public class Address : IAddress
    {
        public IAddressNode Group { get; set; }
        public IAddressNode Building { get; set; }
        public IAddressNode Staircase { get; set; }
        public IAddressNode Local { get; set; }
    }
}
