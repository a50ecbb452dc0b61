/*
 * Root of the route tree, built from a route row. Only top-level nodes become its children, and
 * their constructors build the rest of the tree. The constructor collects all devices and throws
 * DuplicateDevicesException when two share device type and radio number. Find then matches an
 * incoming listen frame's header against those devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus;
using AT.Utils;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public class Route : RouteElement<DataSet.RouteRow>, IDisposable
    {
        private bool _disposed;

        public List<Device> AllDevices { get; private set; }

        public override string Name
        {
            get { return DataRow.Name; }
        }

        public override string Description
        {
            get { return DataRow.Name; }
        }

        protected override void AddChildren()
        {
            // Only nodes with no parent node are added here; deeper nodes are added by their
            // parent Node.
            DataRow.GetNodeRows().Where(e => e.NodeRowParent == null).ToList().ForEach(e => Children.Add(new Node(this, e)));
        }

        public Route(DataSet.RouteRow routeRow)
            : base(null, routeRow)
        {
            AllDevices = GetAllDevices();
            // Groups terminals by "type-radio number" and keeps every member after the first of
            // each group. Two devices of one type with radio number 42 put one terminal into the
            // exception.
            TerminalDeviceBase[] duplicatedDevices = AllDevices.Select(s => s.WmbusDevice).GroupBy(s => String.Format("{0}-{1}", s.Type, s.RadioNumber)).SelectMany(grp => grp.Skip(1)).ToArray();
            if (duplicatedDevices.Any()) throw new DuplicateDevicesException(duplicatedDevices);
        }

        /// <summary>
        /// Returns null for a missing or faulty frame, or a header with no A field; otherwise
        /// returns the first device whose terminal accepts the header.
        /// </summary>
        public Device Find(PsionCmdListienWmbus frame)
        {
            if (frame == null || frame.HasError || frame.WmbusFrame == null || frame.WmbusFrame.HasError || frame.WmbusFrame.Header == null)
            {
                return null;
            }
            Header header = frame.WmbusFrame.Header;

            if (header.AField == null)
            {
                return null;
            }

            return AllDevices.FirstOrDefault(d => d.WmbusDevice.IsMatched(header));
        }

        /// <summary>
        /// A second call returns at once; the first only empties AllDevices.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            AllDevices.Clear();
        }

        public override NodeTypes Type
        {
            get { return NodeTypes.GłównyWęzeł; }
        }
    }
}
