/*
 * Models one node of an address tree, with its parent, child nodes, measurement points, route
 * links and optional coordinates.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Routes;
using System.Linq;


namespace Torroza.Import.Models
{ 
    public class AddressNode : IAddressNode
    {
        public int SourceId { get; set; }
        public string Name { get; set; }
        public IAddressNode Parent { get; set; }
        public ICollection<IAddressNode> Childrens { get; set; }
        public AddressNodeTypes Type { get; set; }
        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
        public string Comment { get; set; }
        public string Owner { get; set; }
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        /// <summary>
        /// Both collections start empty so that children and points can be added at once;
        /// RouteAddressNode starts as null.
        /// </summary>
        public AddressNode()
        {
            MeasurementPoints = new List<IMeasurementPoint>();
            Childrens = new List<IAddressNode>();
        }

        /// <summary>
        /// Disposes the subtree recursively. Only items that are AddressNode or MeasurementPoint
        /// instances are disposed, because the as cast skips any other implementation. ToList
        /// iterates over a copy. Parent and RouteAddressNode are left untouched.
        /// </summary>
        public void Dispose()
        {
            if (Childrens != null)
            {
                Childrens.ToList().ForEach(e => (e as AddressNode)?.Dispose());
                Childrens = null;
            }
            MeasurementPoints?.ToList().ForEach(e => (e as MeasurementPoint)?.Dispose());
            MeasurementPoints = null;
        }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
    }
}
