/*
 * Wraps a node row as an inner element of the route tree. Its constructor, through AddChildren,
 * wraps child node rows as Node, which recurses, and device rows as Device. Type and name come
 * straight from the row.
 */
using System;
using System.Linq;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Models.Events;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public class Node : RouteElement<DataSet.NodeRow>
    {
        public Node(RouteObject parent, DataSet.NodeRow nodeRow)
            : base(parent, nodeRow)
        {
        }

        protected override void AddChildren()
        {
            DataRow.GetNodeRows().ToList().ForEach(e => Children.Add(new Node(this, e)));
            DataRow.GetDeviceRows().ToList().ForEach(e => Devices.Add(new Device(this, e)));
        }

        public override NodeTypes Type
        {
            get { return ((NodeTypes)DataRow.Type); }
        }

        public override string Name
        {
            get { return DataRow.Name; }
        }

        public override string Description
        {
            // Falls back to Owner when Description is null, empty or only whitespace.
            get { return DataRow.Description == null || DataRow.Description.Trim().Length == 0 ? DataRow.Owner : DataRow.Description; }
        }

    }

}
