using Torroza.Models.Routes;

namespace Torroza.Files.Export.Classes
{
    /// <summary>
    /// Dostępne informacje o adresie urządzenia (grupa, budynek, klatka, mieszkanie).
    /// </summary>
    public class Address : IAddress
    {
        /// <summary>
        /// Each level of the address is an independent node, and nothing here requires the levels
        /// to be filled or to agree with one another.
        /// </summary>
        public IAddressNode Group { get; set; }
        public IAddressNode Building { get; set; }
        public IAddressNode Staircase { get; set; }
        public IAddressNode Local { get; set; }
    }
}
