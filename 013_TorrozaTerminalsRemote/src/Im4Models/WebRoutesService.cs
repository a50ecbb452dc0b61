/*
 * Builds an Im4Request from a route. The route becomes an order, the order becomes a walk route,
 * and the buildings' address-node trees are flattened into lists of aggregate nodes, measurement
 * points and route devices. GenerateRequest owns the three lists and hands them to the recursive
 * AddNodeAsync. AddNodeAsync fills them in place and returns the device total, which is written
 * onto both the order and the walk route.
 */
using Torroza.Models.Routes;
using Torroza.Terminals.Remote.Im4Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torroza.Terminals.Remote.Im4Models
{
    public class WebRoutesService
    {
        public static async Task<Im4Request> GenerateRequest(IRoute route)
        {
            Im4Request result = new Im4Request();
            WalkRoute walkRoute;
            Order order = route.AsOrder();
            walkRoute = order.AsWalkRoute(order.Id);
            result.Order = order;
            result.Route = walkRoute;
            var nodeList = new List<AggregateNode>();
            var measurementPointList = new List<MeasurementPoint>();
            var deviceList = new List<RouteDevice>();
            // The top-level call passes no parent, so buildings become root nodes and no device
            // count is set on any node at this level.
            var deviceCount = await AddNodeAsync(nodeList, measurementPointList, deviceList, walkRoute, route.Buildings.Select(e => e.AddressNode).ToArray());
            order.SetDeviceCount(deviceCount);
            walkRoute.SetDeviceCount(deviceCount);
            result.AggregateNodes = nodeList;
            result.MeasurementPoints = measurementPointList;
            result.RouteDevices = deviceList;
            return result;
        }

        private static async Task<int> AddNodeAsync(List<AggregateNode> nodeList, List<MeasurementPoint> measurementPointList, List<RouteDevice> deviceList, WalkRoute walkRoute, IAddressNode[] addressNodes, AggregateNode parent = null)
        {
            var deviceCount = 0;
            if (walkRoute == null)
            {
                throw new ArgumentNullException(nameof(walkRoute));
            }
            // Null or empty input returns 0 and leaves parent untouched, so a node without
            // children keeps its default device count of 0.
            if (addressNodes?.Any() == true)
            {
                var currentNodes = addressNodes.Select(e => new { AddressNode = e, Node = parent == null ? e.AsNode(walkRoute) : e.AsNode(walkRoute, parent) }).ToArray();
                // Sibling nodes are appended together before any of their descendants are visited.
                nodeList.AddRange(currentNodes.Select(e => e.Node));
                var composedMeasurementPoints = currentNodes.Where(e => e.AddressNode.MeasurementPoints.Any()).Select(e => new { MeasurementPoints = e.AddressNode.MeasurementPoints, Node = e.Node }).ToArray();
                for (var i = 0; i < composedMeasurementPoints.Length; i++)
                {
                    var composedMeasurementPoint = composedMeasurementPoints[i];
                    // Each measurement point yields a point node under its address node and, from
                    // that point node, one device, so deviceCount grows by the number of points.
                    var addMeasurementPoints = composedMeasurementPoint.MeasurementPoints.Select(m => new { MeasurementPoint = m, MeasurementPointNode = m.AsMeasurementPointNode(walkRoute, composedMeasurementPoint.Node) }).ToArray();
                    var measurementPoints = addMeasurementPoints.Select(e => e.MeasurementPointNode).ToArray();
                    var deviceNodes = addMeasurementPoints.Select(e => e.MeasurementPoint.AsDeviceNode(e.MeasurementPointNode)).ToArray();
                    measurementPointList.AddRange(measurementPoints);
                    deviceList.AddRange(deviceNodes);
                    deviceCount += deviceNodes.Length;
                }
                foreach (var currentNode in currentNodes)
                {
                    var childDeviceCount = await AddNodeAsync(nodeList, measurementPointList, deviceList, walkRoute, currentNode.AddressNode.Childrens.ToArray(), currentNode.Node);
                    deviceCount += childDeviceCount;
                }
                // The count given to parent covers devices on these nodes and their descendants,
                // not points attached directly to parent. For example, a building with 2 points
                // whose child has 3 gets 3, while the top call returns 5.
                parent?.SetDeviceCount(deviceCount);
            }
            return deviceCount;
        }
    }
}
