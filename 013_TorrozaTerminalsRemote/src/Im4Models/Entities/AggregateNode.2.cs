/*
 * Represents a grouping node in the route tree (a building, staircase or flat, as set by the
 * conversion code), built only through the static Create overloads because the constructor is
 * private. Equality first runs the base Node checks on Id, ParentId and Name, then additionally
 * requires the other node to be an AggregateNode with the same Id.
 */
using System;
using Torroza.Terminals.Remote.Im4Models.Interfaces;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    public class AggregateNode : Node
    {
        private AggregateNode(Guid id, string name, string address, Guid routeId, IGpsCoordinate gpsCoordinate,
            Guid parentId)
            : base(id, name, address, routeId, gpsCoordinate, parentId)
        {
        }

        protected override bool OnEquals(Node node)
        {
            if (node is AggregateNode node1)
            {
                return Id.Equals(node1.Id);
            }

            return false;
        }

        public override string ToString()
        {
            return $"{Id} Name:{Name} Address:{Address}";
        }

        public static AggregateNode Create(Guid id, string name, string address, Guid routeId,
            IGpsCoordinate gpsCoordinate, Guid parentId)
        {
            return new AggregateNode(id, name, address, routeId, gpsCoordinate, parentId);
        }

        public static AggregateNode Create(Guid id, string name, string address, Guid routeId, Guid parentId)
        {
            // The overload without a coordinate passes null, so GpsCoordinate stays unset for
            // nodes that have no position.
            return new AggregateNode(id, name, address, routeId, null, parentId);
        }
    }
}
