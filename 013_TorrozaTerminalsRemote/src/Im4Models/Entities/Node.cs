/*
 * Base class for every entry in the route tree, holding its own Id, its ParentId link, the RouteId
 * and the shared descriptive fields. Subclasses are created through their own constructors and
 * finish equality through OnEquals. The node type id and name are set together through SetNodeType
 * after construction.
 */
using System;
using Torroza.Terminals.Remote.Im4Models.Interfaces;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    public abstract class Node : IEquatable<Node>
    {
        public Guid RouteId { get; set; }

        public Guid ParentId { get; set; }

        public Guid Id { get; set; }
        public string Name { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Тип узла адреса.
        /// </summary>
        public int NodeTypeId { get; set; }

        /// <summary>
        /// Тип узла адрес.
        /// </summary>
        public string NodeTypeName { get; set; }

        public IGpsCoordinate GpsCoordinate { get; set; }

        protected Node(Guid id, string name, string address, Guid routeId, IGpsCoordinate coordinates,
            Guid parentId)
        {
            Id = id;
            Name = name;
            RouteId = routeId;
            ParentId = parentId;
            GpsCoordinate = coordinates;
            Address = address;
        }

        public void SetNodeType(int nodeTypeId, string nodeTypeName)
        {
            NodeTypeId = nodeTypeId;
            NodeTypeName = nodeTypeName;
        }

        protected abstract bool OnEquals(Node node);

        /// <summary>
        /// Equality is checked in order: null, then Id, ParentId and Name, and only when all three
        /// match is the subclass-specific OnEquals called.
        /// </summary>
        public bool Equals(Node node)
        {
            if (node != null)
            {
                if (node.Id.Equals(Id))
                {
                    if (node.ParentId.Equals(ParentId))
                    {
                        if (node.Name.Equals(Name))
                        {
                            return OnEquals(node);
                        }
                    }
                }
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a Node, including null, compares as unequal.
            var n = obj as Node;
            return n != null && Equals(n);
        }

        public override int GetHashCode()
        {
            // Hashing uses only Id, which stays consistent with Equals because equal nodes must
            // share an Id.
            return Id.GetHashCode();
        }
    }
}
