/*
 * Represents a place row of the typed data set as a leaf node in the address tree; its measurement
 * points come from device rows, and it never has children. One constructor loads an existing row.
 * Two copy constructors create a new place row on a route, under either a building or a staircase.
 * Each copy constructor sets the parent link and route link on the row, adds the row to the Place
 * table, and copies the measurement points. It then adds the place's device count to every
 * ancestor row it knows about.
 */
using DataSetIS;
using DataSetIS.DataSetISTableAdapters;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Android.Models
{
    public class AddressNodePlace
        : DataRowModelBase<PlaceRow>, IAddressNode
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
        /// Loading constructor: Childrens is always an empty collection, and RouteAddressNode
        /// starts empty.
        /// </summary>
        public AddressNodePlace(PlaceRow row, IAddressNode parent)
            : base(row)
        {
            Name = row.NAZWA;
            Type = AddressNodeTypes.Place;
            Parent = parent;
            
            Childrens = new System.Collections.ObjectModel.Collection<IAddressNode>();

            // A null owner column becomes an empty string.
            if (!row.IsWŁAŚCICIELNull())
            {
                Owner = row.WŁAŚCICIEL;
            }
            else
            {
                Owner = String.Empty;
            }

            // A null remark column becomes an empty string, so Comment is never null here.
            Comment = row.IsUWAGINull() ? String.Empty : row.UWAGI;
            
            MeasurementPoints = row.GetDeviceRows().Select(e => new MeasurementPoint(e, this)).ToArray();

            this.RouteAddressNode = new System.Collections.ObjectModel.Collection<IRouteAddressNode>();
        }

        /// <summary>
        /// Copy under a building: only BUDYNEK is set to link the place, and KLATKA is left
        /// untouched.
        /// </summary>
        public AddressNodePlace(Route route, IAddressNode addressNodeToAdd, AddressNodeBuilding parent, DataSetIS dataSet)
            : base(dataSet.Place.NewPlaceRow())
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

            this.Type = AddressNodeTypes.Place;

            this.Comment = addressNodeToAdd.Comment;
            this.Owner = addressNodeToAdd.Owner;
            this.Name = addressNodeToAdd.Name;

            this.Row.NAZWA = this.Name;
            this.Row.UWAGI = this.Comment;
            this.Row.WŁAŚCICIEL = this.Owner;
            this.Row.RouteRow = route.Row;
            this.Row.TRASA = route.Row.ID;
            // parent must not be null, because its row ID is read here without a check.
            this.Row.BUDYNEK = parent.Row.ID;

            this.Row.LICZBA_URZĄDZEŃ = 0;
            this.Row.LICZBA_ODCZYTÓW = 0;
            this.Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;

            // The row is added to the table before the measurement points are copied below it.
            dataSet.Place.Rows.Add(this.Row);

            Childrens = new System.Collections.ObjectModel.Collection<IAddressNode>();
            MeasurementPoints = addressNodeToAdd.MeasurementPoints.Select(e => new MeasurementPoint(route, e, this, dataSet)).ToArray();

            // The counter is reset to zero above, then set to the number of device rows related to
            // this place, which are the ones copied just before. The count is pushed up to the
            // building row; the building constructor later forwards its total to the route.
            this.Row.LICZBA_URZĄDZEŃ += this.Row.GetDeviceRows().Count();
            parent.Row.LICZBA_URZĄDZEŃ += this.Row.LICZBA_URZĄDZEŃ;
        }

        /// <summary>
        /// Copy under a staircase: KLATKA links the place to the staircase, and BUDYNEK is left
        /// untouched.
        /// </summary>
        public AddressNodePlace(Route route, IAddressNode addressNodeToAdd, AddressNodeStaircase parent, DataSetIS dataSet)
            : base(dataSet.Place.NewPlaceRow())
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
            this.Type = AddressNodeTypes.Place;

            this.Comment = addressNodeToAdd.Comment;
            this.Owner = addressNodeToAdd.Owner;
            this.Name = addressNodeToAdd.Name;

            this.Row.NAZWA = this.Name;
            this.Row.UWAGI = this.Comment;
            this.Row.WŁAŚCICIEL = this.Owner;
            this.Row.RouteRow = route.Row;
            this.Row.TRASA = route.Row.ID;
            this.Row.KLATKA = parent.Row.ID;

            this.Row.LICZBA_URZĄDZEŃ = 0;
            this.Row.LICZBA_ODCZYTÓW = 0;
            this.Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;

            dataSet.Place.Rows.Add(this.Row);

            Childrens = new System.Collections.ObjectModel.Collection<IAddressNode>();
            MeasurementPoints = addressNodeToAdd.MeasurementPoints.Select(e => new MeasurementPoint(route, e, this, dataSet)).ToArray();

            this.Row.LICZBA_URZĄDZEŃ += this.Row.GetDeviceRows().Count();
            // The count goes to the staircase row and also to the staircase's parent building row.
            // This requires the staircase's Parent to be an AddressNodeBuilding; otherwise the
            // cast throws. Example: a place with 2 devices adds 2 to the staircase and 2 to the
            // building.
            parent.Row.LICZBA_URZĄDZEŃ += this.Row.LICZBA_URZĄDZEŃ;
            ((AddressNodeBuilding)parent.Parent).Row.LICZBA_URZĄDZEŃ += this.Row.LICZBA_URZĄDZEŃ;
        }
    }
}
