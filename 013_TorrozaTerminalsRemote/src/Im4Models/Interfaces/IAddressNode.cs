/*
 * Contract for one node in an address tree: name, type, parent and child nodes, the measurement
 * points attached to it, comment and owner text, the route entries that reference it, and optional
 * coordinates.
 */
using Torroza.Terminals.Remote.Im4Models.Enums;
using System.Collections.Generic;

namespace Torroza.Terminals.Remote.Im4Models.Interfaces
{
    public interface IAddressNode
    {
        string Name { get; set; }

        IAddressNode Parent { get; set; }

        ICollection<IAddressNode> Childrens { get; set; }

        /// <summary>
        /// Тип дерева адресов
        /// </summary>
        AddressNodeTypes Type { get; set; }

        ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        string Comment { get; set; }

        string Owner { get; set; }

        ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        decimal? Latitude { get; set; }

        decimal? Longitude { get; set; }
    }
}
