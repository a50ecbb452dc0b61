/*
 * Wraps a building row of the data set as a node in the address tree. The first constructor reads
 * an existing row: its staircase and place rows become child nodes and its device rows become
 * measurement points, and each of these points back to this building as parent. The second
 * constructor copies another address node into a new building row tied to a route and adds that
 * row to the Building table. It copies the children and measurement points the same way, then
 * raises the device counters of the building and the route.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Torroza.Models.Routes;

namespace Torroza.Terminals.SonarMobile1.Models
{
    public class AddressNodeBuilding : DataRowModelBase<DataSetIS.BuildingRow>, IAddressNode
    {
        #region Properties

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

        #region Construction

        public AddressNodeBuilding(DataSetIS.BuildingRow row, IAddressNode parent)
            : base(row)
        {
            Name = row.NAZWA;
            Type = AddressNodeTypes.Building;
            Parent = parent;

            // Staircases come first and places follow; ToList joins both into one list.
            Childrens = Array.ConvertAll(row.GetStaircaseRows(), e => new AddressNodeStaircase(e, this));
            Childrens = Childrens.Concat(Array.ConvertAll(row.GetPlaceRows(), e => new AddressNodePlace(e, this))).ToList();

            Owner = String.Empty;
            // A null remark column becomes an empty string.
            Comment = row.IsUWAGINull() ? string.Empty : row.UWAGI;

            MeasurementPoints = Array.ConvertAll(row.GetDeviceRows(), e => new MeasurementPoint(e, this));

            RouteAddressNode = new Collection<IRouteAddressNode>();
        }

        public AddressNodeBuilding(Route route, IAddressNode addressNodeToAdd, AddressNodeBuilding parent, DataSetIS dataSet)
            : base(dataSet.Building.NewBuildingRow())
        {
            // The row made by the base call is not yet in the Building table, so a failed check
            // leaves the table unchanged.
            if (addressNodeToAdd == null)
                throw new ArgumentNullException("addressNodeToAdd");

            if (route == null)
                throw new ArgumentNullException("route");

            Parent = parent;
            Type = Type = AddressNodeTypes.Building;

            Comment = addressNodeToAdd.Comment;
            Owner = addressNodeToAdd.Owner;
            Name = addressNodeToAdd.Name;

            Row.NAZWA = Name;
            Row.UWAGI = Comment;
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;
            Row.LICZBA_URZĄDZEŃ = 0;
            Row.LICZBA_ODCZYTÓW = 0;
            Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;

            // The row joins the Building table before the children and measurement points are
            // copied against it.
            dataSet.Building.Rows.Add(Row);

            // Only children of Staircase and Local type are copied; children of any other type are
            // dropped.
            Childrens = addressNodeToAdd.Childrens.Where(e => e.Type == AddressNodeTypes.Staircase)
                .Select(e => new AddressNodeStaircase(route, e, this, dataSet)).ToArray();
            Childrens = Childrens.Concat(addressNodeToAdd.Childrens.Where(e => e.Type == AddressNodeTypes.Local).Select(e => new AddressNodePlace(route, e, this, dataSet)).ToArray()).ToList();
            
            MeasurementPoints = addressNodeToAdd.MeasurementPoints.Select(e => new MeasurementPoint(route, e, this, dataSet)).ToArray();

            // The counter was set to 0 above, so after this it equals the number of device rows
            // now linked to the row. That number, for example 3, is then added to the route's
            // total.
            Row.LICZBA_URZĄDZEŃ += Row.GetDeviceRows().Count();
            route.Row.LICZBA_URZĄDZEŃ += Row.LICZBA_URZĄDZEŃ;
        }

        #endregion
    }
}
