/*
 * Wraps a building row of the dataset as an address node, either loaded from an existing row or
 * created as a new row on a route by copying another address node. Loading recurses into
 * staircases, places and device rows through their row-based constructors. Copying recurses
 * through their route-based constructors, which insert their own rows and add their device counts
 * to this row. The building's device total is therefore complete only after all its children are
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Models.Routes;

namespace Torroza.Terminals.Android.Models
{
    public class AddressNodeBuilding : DataRowModelBase<DataSetIS.BuildingRow>, IAddressNode
    {
        public IAddressNode Parent { get; set; }

        public AddressNodeTypes Type { get; set; }

        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        public string Comment { get; set; }

        public string Owner { get; set; }

        public ICollection<IRoute> Routes { get; set; }

        public string Name { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }

        public ICollection<IAddressNode> Childrens { get; set; }

        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        /// <summary>
        /// Budynek
        /// </summary>
        public AddressNodeBuilding(DataSetIS.BuildingRow row, IAddressNode parent) : base(row)
        {
            Name = row.NAZWA;
            Type = AddressNodeTypes.Building;
            Parent = parent;

            // Staircases are built first, and each staircase builds its own places. The array is
            // then replaced by a List holding the staircases followed by the building's own place
            // rows.
            Childrens = (from e in row.GetStaircaseRows() select new AddressNodeStaircase(e, this)).ToArray();

            Childrens = Childrens.Concat((from e in row.GetPlaceRows() select new AddressNodePlace(e, this))).ToList();

            Owner = string.Empty; 
            Comment = row.IsUWAGINull() ? string.Empty : row.UWAGI;

            MeasurementPoints = (from e in row.GetDeviceRows() select new MeasurementPoint(e, this)).ToArray();

            RouteAddressNode = new System.Collections.ObjectModel.Collection<IRouteAddressNode>();
        }

        /// <summary>
        /// Copies addressNodeToAdd onto the route: a new building row is filled and added to
        /// dataSet, then staircases, places and measurement points are copied under it. dataSet
        /// must be non-null, because the base call uses it before the checks below.
        /// </summary>
        public AddressNodeBuilding(Route route, IAddressNode addressNodeToAdd, AddressNodeBuilding parent, DataSetIS dataSet)
            : base(dataSet.Building.NewBuildingRow())
        {
            if (addressNodeToAdd == null)
            {
                throw new ArgumentNullException("addressNodeToAdd");
            }
            if (route == null)
            {
                throw new ArgumentNullException("route");
            }
            Parent = parent;
            Type = Type = AddressNodeTypes.Building;
            Comment = addressNodeToAdd.Comment;
            Owner = addressNodeToAdd.Owner;
            Name = addressNodeToAdd.Name;
            Row.NAZWA = Name;
            Row.UWAGI = Comment;
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;
            // Counters start at zero before the children are copied, because the child
            // constructors add their device counts to this row.
            Row.LICZBA_URZĄDZEŃ = 0;
            Row.LICZBA_ODCZYTÓW = 0;
            Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            dataSet.Building.Rows.Add(Row);

            // Only children of type Staircase or Local are copied; a child of any other type is
            // dropped.
            Childrens = (from e in addressNodeToAdd.Childrens where e.Type == AddressNodeTypes.Staircase select new AddressNodeStaircase(route, e, this, dataSet)).ToArray();

            Childrens = Childrens.Concat((from e in addressNodeToAdd.Childrens where e.Type == AddressNodeTypes.Local select new AddressNodePlace(route, e, this, dataSet))).ToList();

            MeasurementPoints = (from e in addressNodeToAdd.MeasurementPoints select new MeasurementPoint(route, e, this, dataSet)).ToArray();

            // Adds one for each device row related to this row, on top of what the children added.
            // Example: a staircase place with 3 devices adds 3, a direct place adds 1, and 2
            // building devices bring the total to 6, which is then added to the route row.
            foreach (DataSetIS.DeviceRow dr in Row.GetDeviceRows())
            {
                Row.LICZBA_URZĄDZEŃ += 1;
            }
            route.Row.LICZBA_URZĄDZEŃ += Row.LICZBA_URZĄDZEŃ;
        }
    }
}
