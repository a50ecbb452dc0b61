/*
 * Exposes each stored model kind (routes and their node links, address nodes, measurement points,
 * reads and pin device types) as an enumerable sequence. Because it extends IDisposable, whoever
 * obtains a set must dispose it once done enumerating.
 */
using System;
using Torroza.Models.Routes;
using Torroza.Models.Reads;

namespace Torroza.Models
{
    public interface IModelsSet : IDisposable
    {
        System.Collections.Generic.IEnumerable<IPinDeviceType> PinDeviceTypeCollection { get; }
        System.Collections.Generic.IEnumerable<IRoute> RouteCollection { get; }
        System.Collections.Generic.IEnumerable<IMeasurementPoint> MeasurementPointCollection { get; }
        System.Collections.Generic.IEnumerable<IAddressNode> AddressNodeCollection { get; }
        System.Collections.Generic.IEnumerable<IRouteAddressNode> RouteAddressNodeCollection { get; }
        System.Collections.Generic.IEnumerable<IRead> ReadCollection { get; }
        System.Collections.Generic.IEnumerable<IPinDeviceType> PinDeviceType { get; }
    }
}
