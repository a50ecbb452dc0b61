/*
 * Wraps a Place row as an address node of the local type, either read from an existing row or
 * created as a new row copied from another address node under a building or a staircase. The
 * copying constructors fill the new row and add it to the Place table. They then build one
 * measurement point per source point and add the place's device count to the counts of its
 * parents. A place has no child nodes here, and its Childrens collection starts empty in every
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Models.Routes;

namespace Torroza.Terminals.SonarMobile1.Models
{
    public class AddressNodePlace : DataRowModelBase<DataSetIS.PlaceRow>, IAddressNode
    {
        public IAddressNode Parent { get; set; }

        public AddressNodeTypes Type { get; set; }

        public ICollection<IMeasurementPoint> MeasurementPoints { get; set; }

        public string Comment { get; set; }

        public string Owner { get; set; }

        public ICollection<IRoute> Routes { get; set; }

        public string Name { get; set; }
        /// <summary>
        /// Routes, Latitude and Longitude are not set by any constructor here and stay null until
        /// assigned.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }

        public ICollection<IAddressNode> Childrens { get; set; }

        public ICollection<IRouteAddressNode> RouteAddressNode { get; set; }

        /// <summary>
        /// Lokal
        /// </summary>
        public AddressNodePlace(DataSetIS.PlaceRow row, IAddressNode parent) : base(row)
        {
            Name = row.NAZWA;
            Type = AddressNodeTypes.Local;
            Parent = parent;
            Childrens = new System.Collections.ObjectModel.Collection<IAddressNode>();
            // A null owner or remark in the row becomes an empty string, so readers of Owner and
            // Comment don't get null from a loaded place.
            if (!row.IsWŁAŚCICIELNull())
            {
                Owner = row.WŁAŚCICIEL;
            }
            else
            {
                Owner = string.Empty;
            }
            Comment = row.IsUWAGINull() ? string.Empty : row.UWAGI;

            // One MeasurementPoint per device row of this place, each with this node as its
            // parent. ToArray makes the collection fixed-size, so calling Add on it throws.
            MeasurementPoints = (from e in row.GetDeviceRows() select new MeasurementPoint(e, this)).ToArray();

            RouteAddressNode = new System.Collections.ObjectModel.Collection<IRouteAddressNode>();
        }
        /// <summary>
        /// Lokal (dla BUDYNCU)
        /// </summary>
        public AddressNodePlace(Route route, IAddressNode addressNodeToAdd, AddressNodeBuilding parent, DataSetIS dataSet)
            : base(dataSet.Place.NewPlaceRow())
        {
            // Only route and addressNodeToAdd are checked. parent is used below without a check,
            // so it must also be non-null.
            if (addressNodeToAdd == null)
            {
                throw new ArgumentNullException("addressNodeToAdd");
            }
            if (route == null)
            {
                throw new ArgumentNullException("route");
            }

            Parent = parent;
            Type = AddressNodeTypes.Local;
            Comment = addressNodeToAdd.Comment;
            Owner = addressNodeToAdd.Owner;
            Name = addressNodeToAdd.Name;
            // The new row gets the copied name, remark and owner, links to the route and building
            // by ID, and zeroed counters. The read counters are not computed from the copied
            // points.
            Row.NAZWA = Name;
            Row.UWAGI = Comment;
            Row.WŁAŚCICIEL = Owner;
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;
            Row.BUDYNEK = parent.Row.ID;
            Row.LICZBA_URZĄDZEŃ = 0;
            Row.LICZBA_ODCZYTÓW = 0;
            Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            dataSet.Place.Rows.Add(Row);

            Childrens = new System.Collections.ObjectModel.Collection<IAddressNode>();

            MeasurementPoints = (from e in addressNodeToAdd.MeasurementPoints select new MeasurementPoint(route, e, this, dataSet)).ToArray();            

            // The count is taken after the measurement points are built, so it covers whatever
            // device rows are linked to this place row by then. With three linked rows,
            // LICZBA_URZĄDZEŃ becomes 3 and the building's count grows by 3.
            foreach (DataSetIS.DeviceRow dr in Row.GetDeviceRows())
            {
                Row.LICZBA_URZĄDZEŃ += 1;
            }
            parent.Row.LICZBA_URZĄDZEŃ += Row.LICZBA_URZĄDZEŃ;
        }
        /// <summary>
        /// Lokal (dla KLATKI)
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

            Parent = parent;
            Type = AddressNodeTypes.Local;
            Comment = addressNodeToAdd.Comment;
            Owner = addressNodeToAdd.Owner;
            Name = addressNodeToAdd.Name;
            Row.NAZWA = Name;
            Row.UWAGI = Comment;
            Row.WŁAŚCICIEL = Owner;
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;
            // Links to the staircase through KLATKA. BUDYNEK is not set on this row.
            Row.KLATKA = parent.Row.ID;
            Row.LICZBA_URZĄDZEŃ = 0;
            Row.LICZBA_ODCZYTÓW = 0;
            Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            dataSet.Place.Rows.Add(Row);

            Childrens = new System.Collections.ObjectModel.Collection<IAddressNode>();

            MeasurementPoints = (from e in addressNodeToAdd.MeasurementPoints select new MeasurementPoint(route, e, this, dataSet)).ToArray();
            
            foreach (DataSetIS.DeviceRow dr in Row.GetDeviceRows())
            {
                Row.LICZBA_URZĄDZEŃ += 1;
            }
            // The same count is added to the staircase and to the staircase's parent. That parent
            // must be an AddressNodeBuilding, or the cast below throws. With three devices, both
            // counts rise by 3.
            parent.Row.LICZBA_URZĄDZEŃ += Row.LICZBA_URZĄDZEŃ;
            ((AddressNodeBuilding)parent.Parent).Row.LICZBA_URZĄDZEŃ += Row.LICZBA_URZĄDZEŃ;
        }
    }
}
