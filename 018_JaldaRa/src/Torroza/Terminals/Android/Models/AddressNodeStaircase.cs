/*
 * Represents a staircase row of the typed data set as an address-tree node whose children are
 * places. One constructor loads an existing row together with its places. The other copies a node
 * onto a route: it creates a new staircase row linked to the route and the building, adds it to
 * the Staircase table, and copies the places and measurement points. The device totals come from
 * the copied places, which push their counts into this row and into the building row.
 */
using DataSetIS;
using DataSetIS.DataSetISTableAdapters;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Android.Models
{
    public class AddressNodeStaircase
        : DataRowModelBase<StaircaseRow>, IAddressNode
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
        /// Loading constructor: Owner is always empty, and MeasurementPoints is always an empty
        /// collection, even if devices relate to the row.
        /// </summary>
        public AddressNodeStaircase(StaircaseRow row, IAddressNode parent)
            : base(row)
        {
            Name = row.NAZWA;

            Type = AddressNodeTypes.Staircase;
            Parent = parent;

            Childrens = row.GetPlaceRows().Select(e => new AddressNodePlace(e, this)).ToArray();

            Owner = String.Empty;
            Comment = row.IsUWAGINull() ? String.Empty : row.UWAGI;
            MeasurementPoints = new System.Collections.ObjectModel.Collection<IMeasurementPoint>();
            this.RouteAddressNode = new System.Collections.ObjectModel.Collection<IRouteAddressNode>();
        }

        /// <summary>
        /// Copy constructor: the row is filled and added to the table before any child is created.
        /// </summary>
        public AddressNodeStaircase(Route route, IAddressNode addressNodeToAdd, AddressNodeBuilding parent, DataSetIS dataSet)
            : base(dataSet.Staircase.NewStaircaseRow())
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

            this.Type = AddressNodeTypes.Staircase;

            this.Comment = addressNodeToAdd.Comment;
            this.Owner = addressNodeToAdd.Owner;
            this.Name = addressNodeToAdd.Name;

            this.Row.NAZWA = this.Name;
            this.Row.UWAGI = this.Comment;
            this.Row.RouteRow = route.Row;
            this.Row.TRASA = route.Row.ID;
            // parent must not be null, because its row ID is read here without a check.
            this.Row.BUDYNEK = parent.Row.ID;

            this.Row.LICZBA_URZĄDZEŃ = 0;
            this.Row.LICZBA_ODCZYTÓW = 0;
            this.Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;

            dataSet.Staircase.Rows.Add(this.Row);

            // Every child of the source node is copied as a place, whatever its Type. Each place
            // constructor adds its device count to this row and to the building row.
            this.Childrens = addressNodeToAdd.Childrens.Select(e => new AddressNodePlace(route, e, this, dataSet)).ToArray();
            // Devices copied directly onto the staircase are not added to LICZBA_URZĄDZEŃ by this
            // constructor.
            MeasurementPoints = addressNodeToAdd.MeasurementPoints.Select(e => new MeasurementPoint(route, e, this, dataSet)).ToArray();
        }
    }
}
