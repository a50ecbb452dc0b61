/*
 * Describes a node in a tree of addresses, linked to its parent and children, holding measurement
 * points and joined to routes through IRouteAddressNode entries.
 */
using System.Collections.Generic;

namespace Torroza.Models.Routes
{
    public interface IAddressNode
    {
        string Name { get; set; }
        IAddressNode Parent { get; set; }
        ICollection<IAddressNode> Childrens { get; set; }
        AddressNodeTypes Type { get; set; }
        ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
        string Comment { get; set; }
        string Owner { get; set; }

        ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
        /// <summary>
        /// Both coordinates are nullable, so a node may have no position.
        /// </summary>
        decimal? Latitude { get; set; }
        decimal? Longitude { get; set; }
    }
}
