/*
 * Groups read-only sequences of pin device types, routes, measurement points, address nodes,
 * route-to-address links and reads behind one disposable set; two of its members have the type
 * IEnumerable<IPinDeviceType>.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Models
{
    public interface IModelsSet: IDisposable
    {
        IEnumerable<IPinDeviceType> PinDeviceTypeCollection { get; }

        IEnumerable<IRoute> RouteCollection { get; }

        IEnumerable<IMeasurementPoint> MeasurementPointCollection { get; }

        IEnumerable<IAddressNode> AddressNodeCollection { get; }

        IEnumerable<IRouteAddressNode> RouteAddressNodeCollection { get; }

        IEnumerable<IRead> ReadCollection { get; }

        IEnumerable<IPinDeviceType> PinDeviceType { get; }
    }
}
