/*
 * Represents a building row of the typed data set as a node in an address tree, with staircases
 * and places as children and device rows as measurement points. One constructor loads an existing
 * row and builds the whole subtree from the rows related to it. The other copies an existing node
 * onto a route. It creates a new building row, adds it to the data set, then creates copied
 * staircase, place and measurement-point rows beneath it. Finally it adds the subtree's device
 * count to both the building row and the route row.
 */
using DataSetIS;
using DataSetIS.DataSetISTableAdapters;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Android.Models
{
    public class AddressNodeBuilding
        : DataRowModelBase<BuildingRow>, IAddressNode
    {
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

        /// <summary>
        /// Loading constructor: child nodes and measurement points come from the rows related to
        /// the given row. Owner is always empty for a building, RouteAddressNode starts empty, and
        /// Routes, Latitude and Longitude stay unset.
        /// </summary>
        public AddressNodeBuilding(BuildingRow row, IAddressNode parent)
            : base(row)
        {
            Name = row.NAZWA;

            Type = AddressNodeTypes.Building;
            Parent = parent;

            // Staircases come first, followed by places attached directly to the building; after
            // the concat, Childrens is a List.
            Childrens = row.GetStaircaseRows().Select(e => new AddressNodeStaircase(e, this)).ToArray();
            Childrens = Childrens.Concat(row.GetPlaceRows().Select(e => new AddressNodePlace(e, this)).ToArray()).ToList();

            Owner = String.Empty;
            // A null remark column becomes an empty string, so Comment is never null here.
            Comment = row.IsUWAGINull() ? String.Empty : row.UWAGI;
            MeasurementPoints = row.GetDeviceRows().Select(e => new MeasurementPoint(e, this)).ToArray();
            this.RouteAddressNode = new System.Collections.ObjectModel.Collection<IRouteAddressNode>();
        }

        /// <summary>
        /// Copy constructor: the new row comes from the base call, so it exists before the null
        /// checks on addressNodeToAdd and route run. Order matters here: fill the row, add it to
        /// the table, build the children, then total the devices.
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

            this.Parent = parent;

            this.Type = Type = AddressNodeTypes.Building;

            this.Comment = addressNodeToAdd.Comment;
            this.Owner = addressNodeToAdd.Owner;
            this.Name = addressNodeToAdd.Name;

            this.Row.NAZWA = this.Name;
            this.Row.UWAGI = this.Comment;
            this.Row.RouteRow = route.Row;
            this.Row.TRASA = route.Row.ID;

            // Counters start at zero; the device counter is filled in only after the children have
            // been created.
            this.Row.LICZBA_URZĄDZEŃ = 0;
            this.Row.LICZBA_ODCZYTÓW = 0;
            this.Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;

            dataSet.Building.Rows.Add(this.Row);

            // Children are picked by Type, staircases first and then places; a child of any other
            // type is not copied.
            Childrens = addressNodeToAdd.Childrens.Where(e => e.Type == AddressNodeTypes.Staircase).Select(e => new AddressNodeStaircase(route, e, this, dataSet)).ToArray();
            Childrens = Childrens.Concat(addressNodeToAdd.Childrens.Where(e => e.Type == AddressNodeTypes.Place).Select(e => new AddressNodePlace(route, e, this, dataSet)).ToArray()).ToList();
            MeasurementPoints = addressNodeToAdd.MeasurementPoints.Select(e => new MeasurementPoint(route, e, this, dataSet)).ToArray();

            // The counter already holds what the copied places added to this row, both places
            // directly under the building and places under its staircases, so += keeps those
            // amounts. GetDeviceRows then adds devices attached directly to the building. Example:
            // two places with 3 devices each give 6, plus 1 direct device gives 7, and 7 is added
            // to the route.
            this.Row.LICZBA_URZĄDZEŃ += this.Row.GetDeviceRows().Count();
            route.Row.LICZBA_URZĄDZEŃ += this.Row.LICZBA_URZĄDZEŃ;
        }
    }
}
