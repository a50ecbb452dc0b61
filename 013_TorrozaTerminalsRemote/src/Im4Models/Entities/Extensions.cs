/*
 * Converts route data from two source models into the flat entity tree: Order, then WalkRoute,
 * AggregateNode, MeasurementPoint and RouteDevice. Each unqualified interface overload has a
 * Torroza.Models.Routes twin that mostly repeats the same steps. Every created entity gets a fresh
 * Guid, and its parent link is taken from an object passed in, so callers must build parents
 * first: a WalkRoute before its nodes, a parent AggregateNode before its children, and a
 * MeasurementPoint before its RouteDevice. Read counters are reset to zero or false on creation,
 * so the results describe a route that has not been read yet.
 */
using AT.Models.Devices;
using Torroza.Terminals.Remote.Im4Models.Interfaces;
using Torroza.Terminals.Remote.Im4Models.Enums;
using System;
using System.Linq;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    using Types = AT.Models.Devices.Types;

    public static class Extensions
    {
        /// <summary>
        /// Builds the WalkRoute under the given order: OrderId and ParentId both become order.Id,
        /// and the order's device and success counters are copied over, while its events counter is
        /// not.
        /// </summary>
        public static WalkRoute AsWalkRoute(this Order order, Guid routeId)
        {
            var walkRoute = WalkRoute.Create(routeId, order.Name, order.Id);
            walkRoute.SetDeviceCount(order.DeviceCount);
            walkRoute.SetSuccessReadCount(order.SuccessReadCount);

            return walkRoute;
        }

        public static Order AsOrder(this IRoute route)
        {
            // Reuses the route's Id as the order Id, so the order and this route share one
            // identifier.
            var order = Order.Create(route.Id, route.Name);
            // The device total is the number of measurement points summed across every node
            // returned by GetAllAddressNodes.
            order.SetDeviceCount(route.GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).Count());
            order.SetSuccessReadCount(0);
            order.SetEventsReadCount(0);

            return order;
        }

        public static Order AsOrder(this Torroza.Models.Routes.IRoute route)
        {
            // A new random Id is made on each call, so converting the same route twice gives two
            // orders with different Ids.
            var order = Order.Create(Guid.NewGuid(), route.Name);
            // Walks exactly three levels: building, then staircase, then flat. For example, 2
            // buildings with 1 point each, 3 staircases with none and 10 flats with 1 each give 2
            // + 0 + 10 = 12 devices; points on any deeper level are not counted.
            var buildings = route.Buildings.Select(e => e.AddressNode).ToArray();
            var staircases = buildings.SelectMany(e => e.Childrens).ToArray();
            var flats = staircases.SelectMany(e => e.Childrens).ToArray();

            var buildingPoints = buildings.SelectMany(e => e.MeasurementPoints).Count();
            var staircasePoints = staircases.SelectMany(e => e.MeasurementPoints).Count();
            var flatPoints = flats.SelectMany(e => e.MeasurementPoints).Count();
          
            order.SetDeviceCount(buildingPoints + staircasePoints + flatPoints);
            order.SetSuccessReadCount(0);
            order.SetEventsReadCount(0);

            return order;
        }
        
        public static AggregateNode AsNode(this IAddressNode addressNode, WalkRoute route)
        {
            // A coordinate is made only when both latitude and longitude have values; if either is
            // missing the node gets null.
            var coordinate = default(IGpsCoordinate);
            if (addressNode.Latitude.HasValue)
            {
                if (addressNode.Longitude.HasValue)
                {
                    coordinate = new GpsCoordinate(Convert.ToDouble(addressNode.Latitude.Value),
                        Convert.ToDouble(addressNode.Longitude.Value));
                }
            }

            // Name is used as the address too, and the route Id becomes the parent, so the node
            // sits directly under the walk route.
            var aggregateNode = AggregateNode.Create(Guid.NewGuid(), addressNode.Name, addressNode.Name, route.Id,
                coordinate, route.Id);
            // The device count is the node's own measurement points plus those of every node that
            // GetAllChildNodes returns.
            aggregateNode.SetDeviceCount(addressNode.MeasurementPoints.Count +
                                         addressNode.GetAllChildNodes().SelectMany(e => e.MeasurementPoints).Count());
            aggregateNode.SetSuccessReadCount(0);
            aggregateNode.SetEventsReadCount(0);

            // ConvertNodeType throws ArgumentOutOfRangeException for any type other than Building,
            // Staircase or Local, so the whole conversion fails on such a node.
            var nodeTypeId = ConvertNodeType(addressNode.Type);
            // Both the numeric enum value and its name are stored on the node.
            aggregateNode.SetNodeType((int)nodeTypeId, nodeTypeId.ToString());
            return aggregateNode;
        }

        public static AggregateNode AsNode(this IAddressNode addressNode, WalkRoute route, AggregateNode parent)
        {
            var coordinate = default(IGpsCoordinate);
            if (addressNode.Latitude.HasValue)
            {
                if (addressNode.Longitude.HasValue)
                {
                    coordinate = new GpsCoordinate(Convert.ToDouble(addressNode.Latitude.Value),
                        Convert.ToDouble(addressNode.Longitude.Value));
                }
            }

            // The address builds up from the parent's full address. For example, a parent with
            // address "Main 5" and a child named "A" gives "Main 5 A", and a grandchild "12" under
            // it gives "Main 5 A 12".
            var address = parent != null ? parent.Address + " " + addressNode.Name : addressNode.Name;
            var aggregateNode = AggregateNode.Create(Guid.NewGuid(), addressNode.Name, address, route.Id, coordinate,
                parent != null ? parent.Id : route.Id);
            aggregateNode.SetDeviceCount(addressNode.MeasurementPoints.Count +
                                         addressNode.GetAllChildNodes().SelectMany(e => e.MeasurementPoints).Count());
            aggregateNode.SetSuccessReadCount(0);
            aggregateNode.SetEventsReadCount(0);

            var nodeTypeId = ConvertNodeType(addressNode.Type);
            aggregateNode.SetNodeType((int)nodeTypeId, nodeTypeId.ToString());
            return aggregateNode;
        }

        public static AggregateNode AsNode(this Torroza.Models.Routes.IAddressNode addressNode, WalkRoute route)
        {
            var coordinate = default(IGpsCoordinate);
            if (addressNode.Latitude.HasValue)
            {
                if (addressNode.Longitude.HasValue)
                {
                    coordinate = new GpsCoordinate(Convert.ToDouble(addressNode.Latitude.Value),
                        Convert.ToDouble(addressNode.Longitude.Value));
                }
            }

            var aggregateNode = AggregateNode.Create(Guid.NewGuid(), addressNode.Name, addressNode.Name, route.Id,
                coordinate, route.Id);
            aggregateNode.SetDeviceCount(addressNode.MeasurementPoints.Count +
                                         addressNode.GetAllChildNodes().SelectMany(e => e.MeasurementPoints).Count());
            aggregateNode.SetSuccessReadCount(0);
            aggregateNode.SetEventsReadCount(0);

            // This model's Type is stored as it is, without ConvertNodeType, so the numeric id and
            // name come directly from its own enum.
            var nodeTypeId = addressNode.Type;
            aggregateNode.SetNodeType((int)nodeTypeId, nodeTypeId.ToString());
            return aggregateNode;
        }

        public static AggregateNode AsNode(this Torroza.Models.Routes.IAddressNode addressNode, WalkRoute route, AggregateNode parent)
        {
            var coordinate = default(IGpsCoordinate);
            if (addressNode.Latitude.HasValue)
            {
                if (addressNode.Longitude.HasValue)
                {
                    coordinate = new GpsCoordinate(Convert.ToDouble(addressNode.Latitude.Value),
                        Convert.ToDouble(addressNode.Longitude.Value));
                }
            }

            var address = parent != null ? parent.Address + " " + addressNode.Name : addressNode.Name;
            var aggregateNode = AggregateNode.Create(Guid.NewGuid(), addressNode.Name, address, route.Id, coordinate,
                parent != null ? parent.Id : route.Id);
            aggregateNode.SetDeviceCount(addressNode.MeasurementPoints.Count +
                                         addressNode.GetAllChildNodes().SelectMany(e => e.MeasurementPoints).Count());
            aggregateNode.SetSuccessReadCount(0);
            aggregateNode.SetEventsReadCount(0);

            var nodeTypeId = addressNode.Type;
            aggregateNode.SetNodeType((int)nodeTypeId, nodeTypeId.ToString());
            return aggregateNode;
        }

        public static MeasurementPoint AsMeasurementPointNode(this IMeasurementPoint measurementPoint, WalkRoute route,
            AggregateNode node)
        {
            // The measurement type is fixed at 1 for every point from this model, unlike the twin
            // overload, which reads MeasuredValue.
            byte deviceMeasurementType = 1;
            GpsCoordinate gpsCoordinate = null;
            if (measurementPoint.Latitude.HasValue)
            {
                if (measurementPoint.Longitude.HasValue)
                {
                    var latitude = Convert.ToDouble(measurementPoint.Latitude.Value);
                    var longitude = Convert.ToDouble(measurementPoint.Longitude.Value);

                    gpsCoordinate = new GpsCoordinate(latitude, longitude);
                }
            }

            // The point takes its address from the owning node and its parent Id from node.Id, so
            // the node must already exist.
            var mp = MeasurementPoint.Create(Guid.NewGuid(), measurementPoint.Name, node.Address,
                measurementPoint.MeterNumber,
                measurementPoint.Type, measurementPoint.RadioNumber, route.Id,
                deviceMeasurementType, node.Id, gpsCoordinate);
            // Both read flags start as false rather than null, which matters because
            // MeasurementPoint equality compares these nullable flags.
            mp.SetSuccessRead(false);
            mp.SetEventsRead(false);
            mp.SetLocation((int)measurementPoint.Location);
            return mp;
        }

        public static MeasurementPoint AsMeasurementPointNode(this Torroza.Models.Routes.IMeasurementPoint measurementPoint, WalkRoute route,
            AggregateNode node)
        {
            // The casts to byte and then to int mean MeasurementTypeId holds only the low 8 bits
            // of MeasuredValue.
            byte deviceMeasurementType = (byte)measurementPoint.MeasuredValue;
            GpsCoordinate gpsCoordinate = null;
            if (measurementPoint.Latitude.HasValue)
            {
                if (measurementPoint.Longitude.HasValue)
                {
                    var latitude = Convert.ToDouble(measurementPoint.Latitude.Value);
                    var longitude = Convert.ToDouble(measurementPoint.Longitude.Value);

                    gpsCoordinate = new GpsCoordinate(latitude, longitude);
                }
            }

            var mp = MeasurementPoint.Create(Guid.NewGuid(), measurementPoint.Name, node.Address,
                measurementPoint.MeterNumber,
                measurementPoint.Type, measurementPoint.RadioNumber, route.Id,
                deviceMeasurementType, node.Id, gpsCoordinate);
            mp.SetSuccessRead(false);
            mp.SetEventsRead(false);
            mp.SetLocation((int)measurementPoint.Location);
            return mp;
        }

        public static RouteDevice AsDeviceNode(this IMeasurementPoint measurementPoint, MeasurementPoint node)
        {
            // The device keeps a reference to its MeasurementPoint and copies the source point's
            // type as an int, its radio number and its AES key.
            var device = new RouteDevice(Guid.NewGuid(), node, (int)measurementPoint.Type, measurementPoint.RadioNumber,
                measurementPoint.AesKey);
            return device;
        }

        public static RouteDevice AsDeviceNode(this Torroza.Models.Routes.IMeasurementPoint measurementPoint, MeasurementPoint node)
        {
            var device = new RouteDevice(Guid.NewGuid(), node, (int)measurementPoint.Type, measurementPoint.RadioNumber,
                measurementPoint.AesKey);
            return device;
        }

        /// <summary>
        /// Maps the source address type onto AddressTypeIs: Local becomes Flat, and any other
        /// unlisted value throws.
        /// </summary>
        private static AddressTypeIs ConvertNodeType(AddressNodeTypes type)
        {
            switch (type)
            {
                case AddressNodeTypes.Building:
                    return AddressTypeIs.Building;
                case AddressNodeTypes.Staircase:
                    return AddressTypeIs.Staircase;
                case AddressNodeTypes.Local:
                    return AddressTypeIs.Flat;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }
    }
}
