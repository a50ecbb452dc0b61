/*
 * Address-tree node for a group of addresses; it holds a name, a parent, children, measurement
 * points, route links and optional coordinates, and it always reports its type as Group.
 */
namespace Torroza.Terminals.Remote.Models
{
    using System.Collections.Generic;
    using Torroza.Models.Routes;

    public class GroupNode : IAddressNode
    {
        public string Name { get; set; }

        public IAddressNode Parent { get; set; }

        public ICollection<IAddressNode> Childrens { get; set; }

        public AddressNodeTypes Type
        {
            get => AddressNodeTypes.Group;
            // Assignments are discarded, so the node type stays Group whatever a caller or
            // deserializer sets.
            set { }
        }

        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        public string Comment { get; set; }

        public string Owner { get; set; }

        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }
    }
}
