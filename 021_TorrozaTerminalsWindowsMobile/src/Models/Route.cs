/*
 * Models a route row with its top-level address nodes as numbered buildings. One constructor reads
 * an existing row; the other creates and adds a new route row from another route, copying its
 * buildings in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torroza.Models.Routes;
using Torroza.Terminals.WindowsMobile.Database;
using static Torroza.Terminals.WindowsMobile.Database.DataSet;

namespace Torroza.Terminals.WindowsMobile.Models
{
    public class Route : DataRowModelBase<RouteRow>, IRoute
    {
        #region [ Properties ]

        public string Name { get; set; }

        public ICollection<IRouteAddressNode> Buildings { get; set; }

        #endregion [ Properties ]

        #region [ Constructors ]

        public Route(RouteRow row) : base(row)
        {
            Name = row.Name;
            Buildings = new Collection<IRouteAddressNode>();
            int buildingPosition = 1;
            // Only nodes with no parent node become buildings, numbered 1, 2, 3 in row order;
            // ToArray runs the Select at once, so the numbering is fixed here.
            Buildings = row.GetNodeRows().Where(e => e.IsNode_IdNull()).Select(e => new RouteAddressNode(this,new AddressNode(e,null), buildingPosition++)).ToArray();
        }

        public Route(DataSet dataSet, IRoute routeToAdd) : base(dataSet.Route.NewRouteRow())
        {

            if (routeToAdd == null)
            {
                throw new System.ArgumentNullException(nameof(routeToAdd));
            }

            Name  =routeToAdd.Name;
            Row.Name = Name;
            Row.ClientName = string.Empty;
            Row.IsExportByMetis = false;
            Row.IsExportByInkasentMT = false;
            // A new route is marked for export by InkasentPc3 only.
            Row.IsExportByInkasentPc3 = true;

            dataSet.Route.Rows.Add(Row);
            Buildings = new Collection<IRouteAddressNode>();
            int nodePosition = 1;
            int buildingPosition = 1;
            // Buildings are copied sorted by OrderNumer and renumbered from 1 with no gaps; order
            // numbers 5, 2, 9 become positions 1, 2, 3, and nodePosition advances together with
            // buildingPosition.
            Buildings = routeToAdd.Buildings.OrderBy(e=>e.OrderNumer).Select(e => new RouteAddressNode(this, new AddressNode(this, e.AddressNode, null, dataSet, nodePosition++), buildingPosition++)).ToArray();
        }

        #endregion [ Constructors ]
    }
}
