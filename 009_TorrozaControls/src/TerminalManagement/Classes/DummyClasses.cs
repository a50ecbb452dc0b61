/*
 * Property-only implementations of the address node, measurement point, route and route-to-address
 * link interfaces. They contain no logic, so collections and references stay null until a caller
 * assigns them, and setting one side of a relation, such as Parent or Childrens, does not update
 * the other.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Controls.TerminalManagement.Classes
{
    internal class AddressNode : IAddressNode
    {
        public string Name { get; set; }
        public IAddressNode Parent { get; set; }
        public ICollection<IAddressNode> Childrens { get; set; }
        public AddressNodeTypes Type { get; set; }
        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }
        public string Comment { get; set; }
        public string Owner { get; set; }
        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
    }

    /// <summary>
    /// Values are stored exactly as given. Nothing validates the radio number, the key length or
    /// the coordinates.
    /// </summary>
    internal class MeasurementPoint:IMeasurementPoint
    {
        public AT.Models.Devices.Types Type { get; set; }
        public Enum Model { get; set; }
        public uint RadioNumber { get; set; }
        public byte[] AesKey { get; set; }
        public string Name { get; set; }
        public AT.Models.Devices.MeasuredValue MeasuredValue { get; set; }
        public string MeterNumber { get; set; }
        public IAddressNode AddressNode { get; set; }
        public LocationTypes Location { get; set; }
        public bool MainMeter { get; set; }
        public string Comments { get; set; }
        public ICollection<Models.Reads.IRead> Reads { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public IMeasurementPoint MainMeasurementPoint { get; set; }
    }

    /// <summary>
    /// A route holds its buildings through link objects rather than holding address nodes directly.
    /// </summary>
    internal class Route : IRoute
    {
        public string Name { get; set; }
        public ICollection<IRouteAddressNode> Buildings { get; set; }
    }

    /// <summary>
    /// Links one route to one address node with an order number. Nothing here enforces unique or
    /// consecutive order numbers.
    /// </summary>
    internal class RouteAddressNode : IRouteAddressNode
    {
        public IRoute Route { get; set; }
        public IAddressNode AddressNode { get; set; }
        public int OrderNumer { get; set; }
    }
}
