/*
 * Holds the order, walk route, aggregate nodes, measurement points and route devices that
 * Route.Create decodes from a request's JSON payload.
 */
using System.Collections.Generic;

using Torroza.Terminals.Remote.Im4Models.Entities;

namespace Torroza.Terminals.Remote.Im4Models
{
    public class Im4Request
    {
        public Order Order { get; set; }
        public WalkRoute Route { get; set; }
        public List<AggregateNode> AggregateNodes { get; set; }
        public List<MeasurementPoint> MeasurementPoints { get; set; }
        public List<RouteDevice> RouteDevices { get; set; }
    }
}
