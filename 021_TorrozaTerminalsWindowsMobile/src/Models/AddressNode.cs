/*
 * Wraps a route node row as an IAddressNode and works in two directions. The row-based constructor
 * reads an existing NodeRow and recursively builds child nodes and measurement points from its
 * related rows, sorting each list by the naturalized name. The copy constructor goes the other
 * way: it creates a new NodeRow in the given DataSet, fills it from another IAddressNode, links it
 * to the route and its parent row, adds it to the Node table, and then recurses into children and
 * measurement points. The two mapping methods translate between the stored NodeTypes and the
 * AddressNodeTypes used by the interface.
 */
namespace Torroza.Terminals.WindowsMobile.Models
{
    using Torroza.Terminals.WindowsMobile.Database;
    using NodeRow = Torroza.Terminals.WindowsMobile.Database.DataSet.NodeRow;
    using Torroza.Terminals.WindowsMobile.Database.Models;
    using Torroza.Models.Routes;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Torroza.Database.Helpers;

    public class AddressNode : DataRowModelBase<NodeRow>, IAddressNode
    {
        #region Private Fields

        private DataSet _dataSet;

        #endregion

        #region Public Properties

        public IAddressNode Parent { get; set; }

        public AddressNodeTypes Type { get; set; }

        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        public string Comment { get; set; }

        public string Owner { get; set; }

        public ICollection<IRoute> Routes { get; set; }

        public string Name { get; set; }

        public ICollection<IAddressNode> Childrens { get; set; }

        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        #endregion

        #region Public Constructors

        public AddressNode(NodeRow row, IAddressNode parent)
            : base(row)
        {
            Name = row.Name;
            // Row.Type is stored as a byte, and an unmapped value makes GetAddressNodeType throw
            // ArgumentOutOfRangeException. Because children are built inside this constructor,
            // that exception propagates out of the parent's constructor as well.
            Type = GetAddressNodeType((NodeTypes)row.Type);

            // HACK: Для обработки исключения при переносе адресного узла 
            // непосредственно не дочерний элемент группы
            if (parent == null
                && Type == AddressNodeTypes.MeasurementPoint)
            {
                // A parentless measurement point gets a GroupNode that carries only the name
                // stored in Data. The copy constructor writes that name when the source node's
                // parent was a Group. If Data is null, Parent stays null.
                if (!row.IsDataNull())
                {
                    Parent = new GroupNode { Name = row.Data };
                }
            }
            else
            {
                // Every other node keeps the parent passed in, and that parent may be null for a
                // top node that is not a measurement point.
                Parent = parent;
            }

            // Each child is built with this node as its parent, so the recursion covers the whole
            // subtree. The sort runs after construction and only orders the resulting array.
            Childrens = row.GetNodeRows()
                    .Select(e => new AddressNode(e, this))
                    .OrderBy(e => StringNaturalizer.Naturalize(e.Name))
                    .ToArray();

            // Owner stays null when its column is DBNull, while Comment on the next step falls
            // back to an empty string.
            if (!row.IsOwnerNull())
            {
                Owner = row.Owner;
            }

            Comment = row.IsCommentNull() ? string.Empty : row.Comment;

            MeasurementPoints = row.GetDeviceRows()
                .Select(e => new MeasurementPoint(e, this, null))
                .OrderBy(e => StringNaturalizer.Naturalize(e.Name))
                .ToArray();

            RouteAddressNode = new Collection<IRouteAddressNode>();
        }

        /// <summary>
        /// Creates a detached row through NewNodeRow. The row is not added to the Node table and
        /// none of its fields are filled.
        /// </summary>
        public AddressNode(DataSet dataSet)
            : base(dataSet.Node.NewNodeRow()) { }

        public AddressNode(Route route,
            IAddressNode addressNodeToAdd,
            AddressNode parent,
            DataSet dataSet,
            int? orderNumber = null) : base(dataSet.Node.NewNodeRow())
        {
            if (addressNodeToAdd == null)
                throw new ArgumentNullException("addressNodeToAdd");

            if (route == null)
                throw new ArgumentNullException("route");

            // With a null parent the new row keeps no parent row.
            if (parent != null)
                Row.NodeRowParent = parent.Row;

            _dataSet = dataSet;
            Parent = parent;
            Type = addressNodeToAdd.Type;
            Comment = addressNodeToAdd.Comment;
            Owner = addressNodeToAdd.Owner;
            Name = addressNodeToAdd.Name;

            // The row is filled from the copied values before it is added to the table at the end
            // of this block.
            Row.Name = Name;
            Row.Type = (byte)GetNodeType(Type);
            Row.Comment = Comment;
            Row.Owner = Owner;
            // Stores the source's Group parent name in Data. The row-based constructor reads it
            // back to rebuild a GroupNode parent for a parentless measurement point.
            if (addressNodeToAdd.Parent != null
                && addressNodeToAdd.Parent.Type == AddressNodeTypes.Group)
            {
                Row.Data = addressNodeToAdd.Parent.Name;
            }
            Row.RouteRow = route.Row;
            // The recursive calls for children pass no order number, so only the node copied
            // directly gets Row.Order set.
            if (orderNumber.HasValue)
            {
                Row.Order = orderNumber.Value;
            }
            Row.Description = Name;
            // The row is added before any child is created, so child rows, which point at this row
            // through NodeRowParent, enter the table after it.
            dataSet.Node.Rows.Add(Row);

            // Sorting before Select means the children, and therefore their rows, are created and
            // added to the table in naturalized name order.
            Childrens = addressNodeToAdd.Childrens
                .OrderBy(e => StringNaturalizer.Naturalize(e.Name))
                .Select(e => new AddressNode(route, e, this, dataSet))
                .ToArray();

            // Measurement points are copied the same way, after all child subtrees have been
            // added.
            MeasurementPoints = addressNodeToAdd.MeasurementPoints
                .OrderBy(e => StringNaturalizer.Naturalize(e.Name))
                .Select(e => new MeasurementPoint(route, e, this, dataSet))
                .ToArray();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Stored node kinds with no desktop counterpart (root, region, area, well) collapse to
        /// Unknown, so a load-then-copy round trip stores them as NodeTypes.Unknown.
        /// </summary>
        private AddressNodeTypes GetAddressNodeType(NodeTypes type)
        {
            switch (type)
            {
                case NodeTypes.GłównyWęzeł: return AddressNodeTypes.Unknown;
                case NodeTypes.Unknown: return AddressNodeTypes.Unknown;
                case NodeTypes.Region: return AddressNodeTypes.Unknown;
                case NodeTypes.Oddział: return AddressNodeTypes.Unknown;
                case NodeTypes.Studzienka: return AddressNodeTypes.Unknown;
                case NodeTypes.Budynek: return AddressNodeTypes.Building;
                case NodeTypes.Klatka: return AddressNodeTypes.Staircase;
                case NodeTypes.Grupa: return AddressNodeTypes.Group;
                case NodeTypes.Ulica: return AddressNodeTypes.Street;
                case NodeTypes.Miasto: return AddressNodeTypes.Locality;
                case NodeTypes.Lokal: return AddressNodeTypes.Local;
                case NodeTypes.PunktPomiarowy: return AddressNodeTypes.MeasurementPoint;
                default: throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Inverse of GetAddressNodeType.
        /// </summary>
        private NodeTypes GetNodeType(AddressNodeTypes type)
        {
            switch (type)
            {
                case AddressNodeTypes.Unknown: return NodeTypes.Unknown;
                case AddressNodeTypes.MeasurementPoint: return NodeTypes.PunktPomiarowy;
                case AddressNodeTypes.Group: return NodeTypes.Grupa;
                case AddressNodeTypes.Street: return NodeTypes.Ulica;
                case AddressNodeTypes.Locality: return NodeTypes.Miasto;
                case AddressNodeTypes.Building: return NodeTypes.Budynek;
                case AddressNodeTypes.Staircase: return NodeTypes.Klatka;
                case AddressNodeTypes.Local: return NodeTypes.Lokal;
                default: throw new ArgumentOutOfRangeException("type");
            }
        }

        #endregion
    }
}
