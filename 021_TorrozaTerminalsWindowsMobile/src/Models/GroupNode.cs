/*
 * Models a group node in the address tree. It is a plain property bag implementing IAddressNode,
 * and its node type is fixed to Group.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Terminals.WindowsMobile.Models {

    public class GroupNode : IAddressNode {
        public string Name { get; set; }
        public IAddressNode Parent { get; set; }
        public ICollection<IAddressNode> Childrens { get; set; }
        /// <summary>
        /// Reading the type always yields Group, while assigning it throws NotImplementedException,
        /// so the type can't be changed.
        /// </summary>
        public AddressNodeTypes Type {
            get { return AddressNodeTypes.Group; }
            set { throw new NotImplementedException(); }
        }
        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
        public string Comment { get; set; }
        public string Owner { get; set; }
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
    }
}
