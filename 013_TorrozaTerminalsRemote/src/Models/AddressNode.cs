/*
 * Holds one node of an address tree, with its child nodes, the measurement points attached to it,
 * optional coordinates and a reference back to its parent. The route constructor builds a deep
 * copy of a source tree for a route. It recurses through the children and measurement points and
 * links each copy to its new parent. The single-argument constructor copies a node shallowly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Database.Helpers;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Newtonsoft.Json;


namespace Torroza.Terminals.Remote.Models
{

    public class AddressNode : IAddressNode
    {
        /// <summary>
        /// Left out of JSON so that serializing a tree does not go from a child back to its parent
        /// and loop.
        /// </summary>
        [JsonIgnore]
        public IAddressNode Parent { get; set; }
        public AddressNodeTypes Type { get; set; }
        public string Comment { get; set; }
        public string Owner { get; set; }
        public string Name { get; set; }
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }


        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; } = new List<IMeasurementPoint>();
        public ICollection<IAddressNode> Childrens { get; set; } = new List<IAddressNode>();


        public AddressNode() { }

        public AddressNode(Route route, IAddressNode addressNodeToAdd, AddressNode parent, int? orderNumber = null)
        {
            if (addressNodeToAdd == null) throw new ArgumentNullException(nameof(addressNodeToAdd));
            if (route == null) throw new ArgumentNullException(nameof(route));

            Parent = parent;
            Type = addressNodeToAdd.Type;
            Comment = addressNodeToAdd.Comment;
            Owner = addressNodeToAdd.Owner;
            Name = addressNodeToAdd.Name;
            // Children are sorted by the key StringNaturalizer.Naturalize gives their names and
            // are rebuilt recursively with this node as parent. The result is an array, so adding
            // to Childrens later throws NotSupportedException.
            Childrens = addressNodeToAdd.Childrens.OrderBy(e => StringNaturalizer.Naturalize(e.Name)).Select(e => new AddressNode(route, e, this)).ToArray();
            MeasurementPoints = addressNodeToAdd.MeasurementPoints.OrderBy(e => StringNaturalizer.Naturalize(e.Name)).Select(e => new MeasurementPoint(route, e, this)).ToArray();
            Latitude = addressNodeToAdd.Latitude;
            Longitude = addressNodeToAdd.Longitude;
        }


        public AddressNode(IAddressNode addressNode)
        {
            if (addressNode == null) throw new ArgumentNullException(nameof(addressNode));

            Parent = addressNode.Parent;
            Type = addressNode.Type;
            Comment = addressNode.Comment;
            Owner = addressNode.Owner;
            Name = addressNode.Name;
            // Shares the source's collections and parent instead of copying them, so a change to
            // either node's children shows in both.
            Childrens = addressNode.Childrens;
            MeasurementPoints = addressNode.MeasurementPoints;
            Latitude = addressNode.Latitude;
            Longitude = addressNode.Longitude;
            RouteAddressNode = addressNode.RouteAddressNode;
        }
    }
}
