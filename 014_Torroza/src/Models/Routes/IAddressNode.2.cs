/*
 * Declares the address tree. Each node has a Type from AddressNodeTypes, a Parent that is null at
 * the top, and Childrens; the ExtensionMethods walk these links. Nodes also hold their measurement
 * points and their route links.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Models.Routes
{
    public enum AddressNodeTypes
    {
        Group = 1,
        Street = 2,
        Building = 3,
        Staircase = 4,
        Local = 5
    }

    public interface IAddressNode
    {
        string Name { get; set; }
        IAddressNode Parent { get; set; }
        ICollection<IAddressNode> Childrens { get; set; }
        AddressNodeTypes Type { get; set; }

        ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        /// <summary>
        /// additional comments
        /// </summary>
        string Comment { get; set; }

        string Owner { get; set; }
        
        ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
    }
}
