/*
 * Builds the root of a route tree from a route row and collects every device under it into one
 * list. It rejects the route if two devices share a type and radio number. It then uses that list
 * to find the device that sent a received wireless M-Bus frame by matching the frame header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.BT1.Commands.Answers;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public class Route : RouteElement<DataSet.RouteRow>, IDisposable
    {
        public override NodeTypes Type { get { return NodeTypes.GłównyWęzeł; }}

        public List<Device> AllDevices { get; private set; }
        public override string Name { get { return DataRow.Name; } }
        public override string Description { get { return DataRow.Name; } }

        private bool _disposed;

        protected override void AddChildren()
        {
            // Only node rows with no parent node become direct children, and each one is wrapped
            // in a Node with this route as its parent.
            DataRow.GetNodeRows().Where(e => e.NodeRowParent == null).ToList().ForEach(e => Children.Add(new Node(this, e)));
        }

        /// <summary>
        /// Passing null as the parent makes this the root, so Update propagation stops here.
        /// </summary>
        public Route(DataSet.RouteRow routeRow ): base(null, routeRow)
        {
            AllDevices = GetAllDevices();

            // Devices are keyed by type and radio number, and Skip(1) keeps every extra member of
            // a group, so three devices sharing a key give two duplicates.
            var duplicates = AllDevices
                .Select(s => s.WmbusDevice)
                .GroupBy(s => s.Type + "-" + s.RadioNumber)
                .SelectMany(grp => grp.Skip(1))
                .ToArray();

            if (duplicates.Any())
                throw new DuplicateDevicesException(duplicates);
        }

        /// <summary>
        /// Odszukuje urzadzenie w bazie danych
        /// </summary>
        /// <param name="frame">Ramka przechowująca dane radiowe z urządzenia</param>
        /// <returns> Zwraca szukane urządzenie, gdy nieodnależiono zwraca null</returns>
        public Device Find(PsionCmdListienWmbus frame)
        {
            // Any error flag, or a missing frame, header or address field, returns null without
            // searching.
            if (frame == null || frame.HasError || 
                frame.WmbusFrame == null || frame.WmbusFrame.HasError || 
                frame.WmbusFrame.Header == null)
                return null;

            var des = frame.WmbusFrame.Header;
            if (des.AField == null)
                return null;

            return AllDevices.FirstOrDefault(d => d.WmbusDevice.IsMatched(des));
        }

        void IDisposable.Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            // This only empties the collected list and does not dispose the devices or children
            // itself.
            AllDevices.Clear();
        }
    }
}
