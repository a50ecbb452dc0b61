/*
 * A plain settable implementation of IAddressNode with no logic. Every member is an auto-property,
 * so the parent, child and measurement point links are whatever the caller assigns.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Database.Helpers
{
    public class PartialAddressNodeData:IAddressNode
    {
        public String Name { get; set; }
        public IAddressNode Parent { get; set; }
        public ICollection<IAddressNode> Childrens { get; set; }
        public AddressNodeTypes Type { get; set; }
        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
        public string Comment { get; set; }
        public string Owner { get; set; }
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
    }
}
