/*
 * A plain settable implementation of IAddressNode with no logic; its collection properties are not
 * initialized, so they stay null until a caller assigns them.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Database.Helpers
{
    public class PartialAddressNodeData : IAddressNode
    {
        public string Name { get; set; }
        public IAddressNode Parent { get; set; }
        public ICollection<IAddressNode> Childrens { get; set; }
        public AddressNodeTypes Type { get; set; }
        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
        public string Comment { get; set; }
        public string Owner { get; set; }
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
        /// <summary>
        /// Coordinates are nullable, so a node may have no position.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
    }
}
