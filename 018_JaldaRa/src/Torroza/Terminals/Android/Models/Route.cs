/*
 * Represents a route as a typed data-set row plus an array of buildings, each wrapped with its
 * 1-based position on the route. A route can be loaded from an existing row, or copied from
 * another route into a data set, which adds a new row. Errors and device inconsistencies are
 * gathered on demand by walking each building's address tree down to its measurement points.
 * DeleteRoute and ClearReads work on the route row and its related child rows directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torroza.Models.Models.Errors;
using Torroza.Models.Routes;

namespace Torroza.Terminals.Android.Models
{
    public class Route : DataRowModelBase<DataSetIS.RouteRow>, IRoute, IErrors
    {
        #region IErrors
        public IEnumerable<IError> Errors
        {
            // Nothing is cached, so each read walks every building's tree again, and HasErrors
            // reads this property twice.
            get { return GetErrors(); }
        }

        public bool HasErrors
        {
            get { return Errors != null && Errors.Any(); }
        }

        private IEnumerable<IError> GetErrors()
        {
            var result = new List<IError>();
            // Every building must be a RouteAddressNode, because any other implementation becomes
            // null here and building.AddressNode then throws.
            foreach (var building in Buildings.Select(node => node as RouteAddressNode).ToArray())
            {
                result.AddRange(AdressNodeChecked(building.AddressNode));
            }
            return result;
        }

        /// <summary>
        /// Collects depth-first: the node's own measurement-point errors come first, then those of
        /// each child subtree in order. Measurement points that do not implement IErrors add
        /// nothing.
        /// </summary>
        private IEnumerable<IError> AdressNodeChecked(IAddressNode addressNode)
        {
            var result = new List<IError>();
            foreach (var mp in addressNode.MeasurementPoints)
            {
                var pointErrors = (mp as IErrors);
                if (pointErrors != null&& pointErrors.HasErrors)
                {
                    result.AddRange(pointErrors.Errors);
                }
            }
            foreach (var c in addressNode.Childrens)
            {
                result.AddRange(AdressNodeChecked(c));
            }
            return result;
        }
        #endregion IErrors

        #region IDeviceErrors
        public IEnumerable<IDeviceInconsistency> DeviceInconsistences
        {
            get { return GetInconsistences(); }
        }

        public bool HasDeviceInconsistences
        {
            get { return DeviceInconsistences != null && DeviceInconsistences.Any(); }
        }

        /// <summary>
        /// Walks the same tree as GetErrors but collects DeviceInconsistences from the measurement
        /// points instead.
        /// </summary>
        private IEnumerable<IDeviceInconsistency> GetInconsistences()
        {
            var result = new List<IDeviceInconsistency>();
            foreach (var building in Buildings.Select(node => node as RouteAddressNode).ToArray())
            {
                result.AddRange(AdressNodeGetInconsistences(building.AddressNode));
            }
            return result;
        }

        private IEnumerable<IDeviceInconsistency> AdressNodeGetInconsistences(IAddressNode addressNode)
        {
            var result = new List<IDeviceInconsistency>();
            foreach (var mp in addressNode.MeasurementPoints)
            {
                var pointErrors = (mp as IErrors);
                if (pointErrors != null && pointErrors.HasDeviceInconsistences)
                {
                    result.AddRange(pointErrors.DeviceInconsistences);
                }
            }
            foreach (var c in addressNode.Childrens)
            {
                result.AddRange(AdressNodeGetInconsistences(c));
            }
            return result;
        }
        #endregion IDeviceErrors

        #region Name

        public string Name { get; set; }

        #endregion Name

        #region Buildings

        public ICollection<IRouteAddressNode> Buildings { get; set; }
        
        #endregion Buildings

        #region Konstruktory

        /// <summary>
        /// Buildings are numbered 1, 2, 3 and so on in the order GetBuildingRows returns them, and
        /// each one is created with no parent node.
        /// </summary>
        public Route(DataSetIS.RouteRow row)
            : base(row)
        {
            Name = row.NAZWA;
            Buildings = new Collection<IRouteAddressNode>();
            var buildingPosition = 1;
            // ToArray runs the Select once, so the captured counter numbers each building exactly
            // once. Enumerating a lazy query again would create new nodes and keep counting from
            // where it stopped.
            Buildings = row.GetBuildingRows().Select(e => new RouteAddressNode(this, new AddressNodeBuilding(e, (IAddressNode)null), buildingPosition++)).ToArray();
        }

        /// <summary>
        /// A new route row is named, given zero counters and added to the table before the
        /// buildings are copied, each through AddressNodeBuilding with this route and the data set.
        /// </summary>
        public Route(DataSetIS dataSet, IRoute routeToAdd)
            : base(dataSet.Route.NewRouteRow())
        {
            // This check runs only after the base call has created a new row from dataSet,
            // although that row is added to the table further down.
            if (routeToAdd == null)
                throw new ArgumentNullException("routeToAdd");
            Name = routeToAdd.Name;

            Row.NAZWA = Name;
            Row.LICZBA_URZĄDZEŃ = 0;
            Row.LICZBA_ODCZYTÓW = 0;
            Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            dataSet.Route.Rows.Add(Row);

            Buildings = new Collection<IRouteAddressNode>();
            var buildingPosition = 1;
            // Source buildings are sorted by OrderNumer and then renumbered from 1, so order
            // numbers 5, 2 and 9 become 2 to 1, 5 to 2 and 9 to 3.
            Buildings = routeToAdd.Buildings.OrderBy(e => e.OrderNumer).Select(e => new RouteAddressNode(this,new AddressNodeBuilding(this, e.AddressNode, (AddressNodeBuilding)null, dataSet), buildingPosition++)).ToArray();
        }

        #endregion Konstruktory

        #region Metody

        /// <summary>
        /// Deletes every child row reached through this row's relations, including buildings,
        /// staircases, places, devices and the three read tables, and deletes the route row last.
        /// </summary>
        public void DeleteRoute()
        {
            Row.GetBuildingRows().ToList().ForEach(e => e.Delete());
            Row.GetStaircaseRows().ToList().ForEach(e => e.Delete());
            Row.GetPlaceRows().ToList().ForEach(e => e.Delete());
            Row.GetDeviceRows().ToList().ForEach(e => e.Delete());
            Row.GetReadWatermeterRows().ToList().ForEach(e => e.Delete());
            Row.GetReadHeatCostAllocatorRows().ToList().ForEach(e => e.Delete());
            Row.GetReadHeatMeterRows().ToList().ForEach(e => e.Delete());

            Row.Delete();
        }

        /// <summary>
        /// Resets the reads but keeps the structure. The counters on the route, buildings,
        /// staircases and places are set to zero. Each device's ODCZYTANY, BŁĘDNY_ODCZYT and
        /// POMINIĘTY are cleared. All read rows are deleted, while LICZBA_URZĄDZEŃ stays unchanged.
        /// </summary>
        public void ClearReads()
        {
            Row.LICZBA_ODCZYTÓW = 0;
            Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            Row.GetBuildingRows().ToList().ForEach(e =>{
                                                            e.LICZBA_ODCZYTÓW = 0;
                                                            e.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
                                                      });
            Row.GetStaircaseRows().ToList().ForEach(e =>{
                                                            e.LICZBA_ODCZYTÓW = 0;
                                                            e.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
                                                        });
            Row.GetPlaceRows().ToList().ForEach(e => {
                e.LICZBA_ODCZYTÓW = 0;
                e.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            });
            Row.GetDeviceRows().ToList().ForEach(e =>{
                                                            e.ODCZYTANY = 0;
                                                            e.BŁĘDNY_ODCZYT = 0;
                                                            e.POMINIĘTY = 0;
            });
            Row.GetReadWatermeterRows().ToList().ForEach(e => e.Delete());
            Row.GetReadHeatCostAllocatorRows().ToList().ForEach(e => e.Delete());
            Row.GetReadHeatMeterRows().ToList().ForEach(e => e.Delete());


        }
        #endregion Metody
    }
}
