/*
 * Turns an Im4Request, whose aggregate nodes and measurement points are flat lists linked by
 * ParentId, into a nested route model, decoding raw device frames into reads on the way. Request
 * ToModel picks Building nodes and wraps each through ToRouteAddressNode. Node ToModel recurses
 * into child nodes and attaches measurement points. Point ToModel decodes matching frames through
 * SetReads. A single IFrameDecoder, resolved from one lifetime scope, serves the whole tree and is
 * only valid inside that scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Devices;
using Autofac;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Models.Terminals;
using Torroza.Terminals.Remote.Dto;
using Torroza.Terminals.Remote.Im4Models;
using Torroza.Terminals.Remote.Im4Models.Entities;

namespace Torroza.Terminals.Remote.Extensions
{
    using Types = AT.Models.Devices.Types;

    public static class RouteExtensions
    {
        /// <summary>
        /// Only nodes of type Building become top-level route entries. Their subtrees are built
        /// recursively from ParentId links. Export is flagged for TorrozaPc3 only.
        /// </summary>
        public static Models.Route ToModel(this Im4Request im4Request, IEnumerable<DeviceReadDto> deviceReads)
        {
            var result = new Models.Route
            {
                Name = im4Request.Route.Name,
                ClientName = string.Empty,
                IsExportByInkasentMT = false,
                IsExportByMetis = false,
                IsExportByInkasentPc3 = true
            };

            // Incremented inside the Select lambda, so Building entries get 0, 1, 2 in the order
            // they appear in AggregateNodes; this relies on the query being enumerated exactly
            // once.
            int orderNumer = 0;
            using (var scope = Torroza.Models.Program.Container.BeginLifetimeScope())
            {
                var frameDecoder = scope.Resolve<IFrameDecoder>();
                // ToList runs inside the using block, so every decode happens while the scope and
                // its decoder are alive; a deferred query would run after disposal.
                result.Buildings = im4Request.AggregateNodes
                    .Where(a => a.NodeTypeId == (int)Im4Models.Enums.AddressNodeTypes.Building)
                        .Select(s => s.ToRouteAddressNode(result, orderNumer++, im4Request, deviceReads, frameDecoder)).ToList();
            }
            return result;
        }

        /// <summary>
        /// Builds the subtree with a null parent, so each Building becomes a root of its address
        /// tree whatever its ParentId in the request.
        /// </summary>
        public static IRouteAddressNode ToRouteAddressNode(this AggregateNode aggregateNode, Models.Route route, int orderNumer, Im4Request im4Request, IEnumerable<DeviceReadDto> deviceReads, IFrameDecoder frameDecoder)
        {
            return new Models.RouteAddressNode(route, aggregateNode.ToModel(route, null, im4Request, deviceReads, frameDecoder), orderNumer);
        }

        /// <summary>
        /// Children are found by scanning all AggregateNodes for a ParentId equal to this node's
        /// Id, so each node costs a full scan. The ParentId links must form a tree, since a cycle
        /// would recurse without end.
        /// </summary>
        public static IAddressNode ToModel(this AggregateNode aggregateNode, Models.Route route, Models.AddressNode parent, Im4Request im4Request, IEnumerable<DeviceReadDto> deviceReads, IFrameDecoder frameDecoder)
        {
            var result = new Models.AddressNode
            {
                Name = aggregateNode.Name,
                Parent = parent,
                Type = (AddressNodeTypes)aggregateNode.NodeTypeId
            };

            result.Childrens = im4Request.AggregateNodes.Where(e => e.ParentId == aggregateNode.Id)
                .Select(s => s.ToModel(route, result, im4Request, deviceReads, frameDecoder)).ToList();
            // Points whose ParentId equals this node's Id are attached here, each receiving this
            // node as its AddressNode.
            result.MeasurementPoints = im4Request.MeasurementPoints.Where(e => e.ParentId == aggregateNode.Id)
                .Select(s => s.ToModel(im4Request, result, deviceReads, frameDecoder)).ToList();

            if (result.MeasurementPoints.Count != result.MeasurementPoints.Distinct().ToList().Count)
            {
                result.ToString();
            }

            return result;
        }

        /// <summary>
        /// Fields come straight from the request point, and a missing LocationId maps to location
        /// 0. HasReads and HasReadEvent set in the initializer are overwritten after SetReads from
        /// the decoded reads, while HasReadErrors keeps the request's value.
        /// </summary>
        public static IMeasurementPoint ToModel(this MeasurementPoint measurementPoint, Im4Request im4Request, Models.AddressNode parent, IEnumerable<DeviceReadDto> deviceReads, IFrameDecoder frameDecoder)
        {
            var result = new Models.MeasurementPoint()
            {
                AddressNode = parent,
                Name = measurementPoint.Name,
                RadioNumber = measurementPoint.RadioNumber,
                Type = measurementPoint.DeviceType,
                MeasuredValue = (MeasuredValue)measurementPoint.MeasurementTypeId,
                Location = (LocationTypes)(measurementPoint.LocationId ?? 0),
                MeterNumber = measurementPoint.MeasurementDeviceNumber,
                HasReads = measurementPoint.SuccessRead == true,
                HasReadErrors = measurementPoint.ExceptionsRead == true,
                HasReadEvent = measurementPoint.EventsRead == true,
                Latitude = (decimal?)measurementPoint?.GpsCoordinate?.Latitude,
                Longitude = (decimal?)measurementPoint?.GpsCoordinate?.Longitude,
                Comments = string.Empty
            };

            SetReads(result, deviceReads, frameDecoder, im4Request);

            // HasReads is true only if at least one frame decoded; HasReadEvent is true if any
            // read holds data implementing IAlarmRead.
            result.HasReads = result.Reads.Any();
            result.HasReadEvent = result.Reads.Any(a => a.Data.Any(b => b is IAlarmRead));
            return result;
        }

        /// <summary>
        /// Scans every DeviceReadDto for each point, keeping frames whose radio number and device
        /// type id match the point. Each frame is decoded with the AesKey of the first route device
        /// matching both values, or a new 16-byte array when none matches.
        /// </summary>
        private static void SetReads(IMeasurementPoint measurementPoint, IEnumerable<DeviceReadDto> deviceReads, IFrameDecoder frameDecoder, Im4Request im4Request)
        {
            foreach (var item in deviceReads.Where(e => e.RadioNumber == measurementPoint.RadioNumber
                                && e.DeviceTypeId == (int)measurementPoint.Type))
            {
                // Any exception from key lookup or decoding skips only this frame. Reads already
                // added from it stay, and the remaining frames are still processed.
                try
                {
                    var key = im4Request.RouteDevices.FirstOrDefault(f => f.RadioNumber == item.RadioNumber
                                                                       && f.DeviceType == item.DeviceTypeId)?.AesKey
                                                    ?? new byte[16];

                    var decodedReads = frameDecoder.GetDeviceReads(item.RadioNumber, item.DeviceTypeId, item.Frame, key, item.ReadDate);

                    if (decodedReads != null && decodedReads.Any())
                    {
                        foreach (var decodedRead in decodedReads.Select(e => new Models.Read(e, measurementPoint)))
                        {
                            // A read is added only if no existing read Equals it, so duplicate
                            // frames or duplicate decoded reads add each distinct read once;
                            // equality is defined by Models.Read.
                            if (measurementPoint.Reads.All(e => !e.Equals(decodedRead)))
                            {
                                measurementPoint.Reads.Add(decodedRead);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }
    }
}
