/*
 * Wraps a Staircase row as an address node whose children are places. It is either loaded from an
 * existing row or created as a new row copied from another node under a building. Loading builds
 * the child places from the row's place rows. Copying adds the new row to the Staircase table,
 * then copies each child place and measurement point through their copying constructors, which
 * push device counts up to this staircase and its building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Models.Routes;

namespace Torroza.Terminals.SonarMobile1.Models
{
    public class AddressNodeStaircase : DataRowModelBase<DataSetIS.StaircaseRow>, IAddressNode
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
        /// Klatka
        /// </summary>
        public AddressNodeStaircase(DataSetIS.StaircaseRow row, IAddressNode parent) : base(row)
        {
            Name = row.NAZWA;
            Type = AddressNodeTypes.Staircase;
            Parent = parent;
            // Each child place gets this node as its parent. A loaded staircase's own measurement
            // points start empty, and its Owner is always empty.
            Childrens = (from e in row.GetPlaceRows() select new AddressNodePlace(e, this)).ToArray();

            Owner = string.Empty;
            Comment = row.IsUWAGINull() ? string.Empty : row.UWAGI;

            MeasurementPoints = new System.Collections.ObjectModel.Collection<IMeasurementPoint>();

            RouteAddressNode = new System.Collections.ObjectModel.Collection<IRouteAddressNode>();
        }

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
            // Parent and the row must be set before the children are copied. Each copied place
            // reads this row's ID and adds its device count both to this row and to Parent's row,
            // casting Parent to a building.
            Parent = parent;
            Type = AddressNodeTypes.Staircase;
            Comment = addressNodeToAdd.Comment;
            Owner = addressNodeToAdd.Owner;
            Name = addressNodeToAdd.Name;
            Row.NAZWA = Name;
            Row.UWAGI = Comment;
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;
            Row.BUDYNEK = parent.Row.ID;
            // Starts at zero, and then each copied child place adds its own device count to it.
            Row.LICZBA_URZĄDZEŃ = 0;
            Row.LICZBA_ODCZYTÓW = 0;
            Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            dataSet.Staircase.Rows.Add(Row);
            Childrens = (from e in addressNodeToAdd.Childrens select new AddressNodePlace(route, e, this, dataSet)).ToArray();

            MeasurementPoints = (from e in addressNodeToAdd.MeasurementPoints select new MeasurementPoint(route, e, this, dataSet)).ToArray();

        }
    }
}
