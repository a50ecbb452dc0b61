/*
 * Presents a route row of the DataSetIS typed dataset as an IRoute whose Buildings are
 * RouteAddressNode wrappers numbered from 1. One constructor wraps an existing row; the other
 * creates and adds a new row copied from another IRoute. Errors and inconsistencies are not stored
 * but collected on each access by walking every building's address tree. DeleteRoute and
 * ClearReads work on the dataset rows related to the route row, not on Buildings.
 */
namespace Torroza.Terminals.SonarMobile1.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Torroza.Models.Models.Errors;
    using Torroza.Models.Reads;
    using Torroza.Models.Routes;

    public class Route : DataRowModelBase<DataSetIS.RouteRow>, IRoute, IErrors
    {
        /// <summary>
        /// Recomputed on every access; HasErrors reads it twice, so checking it walks the whole
        /// tree twice.
        /// </summary>
        public IEnumerable<IError> Errors => this.GetErrors();

        public bool HasErrors => this.Errors != null && this.Errors.Any();

        public IEnumerable<IDeviceInconsistency> DeviceInconsistences => this.GetInconsistences();

        public bool HasDeviceInconsistences => this.DeviceInconsistences != null && this.DeviceInconsistences.Any();
        public string Name { get; set; }

        public ICollection<IRouteAddressNode> Buildings { get; set; }

        /// <summary>
        /// Requires every Buildings entry to be a RouteAddressNode; any other implementation
        /// becomes null after the as cast and the AddressNode access then throws.
        /// </summary>
        private IEnumerable<IError> GetErrors()
        {
            var result = new List<IError>();
            foreach (var building in this.Buildings.Select(s => s as RouteAddressNode).ToArray())
            {
                result.AddRange(this.AdressNodeChecked(building.AddressNode));
            }

            return result;
        }

        /// <summary>
        /// Collects depth-first: the node's own measurement points first, then each child subtree
        /// in order. Points not implementing IErrors contribute nothing.
        /// </summary>
        private IEnumerable<IError> AdressNodeChecked(IAddressNode addressNode)
        {
            var result = new List<IError>();
            foreach (var measurementPoint in addressNode.MeasurementPoints)
            {
                if (measurementPoint is IErrors errorsMeasurementPoint && errorsMeasurementPoint.HasErrors)
                {
                    result.AddRange(errorsMeasurementPoint.Errors);
                }
            }

            foreach (var addressNodeChild in addressNode.Childrens)
            {
                result.AddRange(this.AdressNodeChecked(addressNodeChild));
            }

            return result;
        }


        /// <summary>
        /// Same traversal and the same RouteAddressNode requirement as GetErrors, but gathers
        /// device inconsistencies.
        /// </summary>
        private IEnumerable<IDeviceInconsistency> GetInconsistences()
        {
            var result = new List<IDeviceInconsistency>();
            foreach (var building in this.Buildings.Select(s => s as RouteAddressNode).ToArray())
            {
                result.AddRange(this.AdressNodeGetInconsistences(building.AddressNode));
            }

            return result;
        }

        private IEnumerable<IDeviceInconsistency> AdressNodeGetInconsistences(IAddressNode addressNode)
        {
            var result = new List<IDeviceInconsistency>();
            foreach (var measurementPoint in addressNode.MeasurementPoints)
            {
                if (measurementPoint is IErrors errorsMeasurementPoint && errorsMeasurementPoint.HasDeviceInconsistences)
                {
                    result.AddRange(errorsMeasurementPoint.DeviceInconsistences);
                }
            }

            foreach (var addressNodeChild in addressNode.Childrens)
            {
                result.AddRange(this.AdressNodeGetInconsistences(addressNodeChild));
            }

            return result;
        }


        /// <summary>
        /// Wraps an existing row, numbering its related building rows 1, 2, 3 in the order
        /// GetBuildingRows returns them.
        /// </summary>
        public Route(DataSetIS.RouteRow row) : base(row)
        {
            this.Name = row.NAZWA;
            this.Buildings = new Collection<IRouteAddressNode>();
            int buildingPosition = 1;
            // ToArray runs the Select once, so buildingPosition++ is applied exactly once per
            // building; a lazy sequence would keep incrementing the captured counter on each
            // enumeration.
            this.Buildings = row.GetBuildingRows().Select(e => new RouteAddressNode(this, new AddressNodeBuilding(e, null), buildingPosition++)).ToArray();
        }

        /// <summary>
        /// Creates a new route row from routeToAdd, sets its device and read counters to zero, and
        /// adds it to the Route table before the buildings are copied into the same dataset.
        /// </summary>
        public Route(DataSetIS dataSet, IRoute routeToAdd) 
            : base(dataSet.Route.NewRouteRow())
        {
            if (routeToAdd == null)
            {
                throw new ArgumentNullException(nameof(routeToAdd));
            }
            this.Name = routeToAdd.Name;
            this.Row.NAZWA = this.Name;

            this.Row.LICZBA_URZĄDZEŃ = 0;
            this.Row.LICZBA_ODCZYTÓW = 0;
            this.Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            dataSet.Route.Rows.Add(this.Row);

            this.Buildings = new Collection<IRouteAddressNode>();
            int buildingPosition = 1;
            // Buildings are sorted by OrderNumer and renumbered from 1, so source buildings
            // numbered 5, 2 and 9 get positions 2, 1 and 3 respectively.
            this.Buildings = routeToAdd.Buildings.OrderBy(e => e.OrderNumer).Select(e => new RouteAddressNode(this, new AddressNodeBuilding(this, e.AddressNode, null, dataSet), buildingPosition++)).ToArray();
        }

        /// <summary>
        /// Deletes every related building, staircase, place, device and read row before the route
        /// row itself, copying each set into a list first.
        /// </summary>
        public void DeleteRoute()
        {
            this.Row.GetBuildingRows().ToList().ForEach(e => e.Delete());  // bbd
            this.Row.GetStaircaseRows().ToList().ForEach(e => e.Delete());  // bdc
            this.Row.GetPlaceRows().ToList().ForEach(e => e.Delete());  // mp_miejsce
            this.Row.GetDeviceRows().ToList().ForEach(e => e.Delete());  // mpg
            this.Row.GetReadWatermeterRows().ToList().ForEach(e => e.Delete());   // odczyty wodomierze
            this.Row.GetReadHeatCostAllocatorRows().ToList().ForEach(e => e.Delete());   // odczyty podzielniki
            this.Row.GetReadHeatMeterRows().ToList().ForEach(e => e.Delete());   // odczyty ciepłomierze
            this.Row.Delete();
        }

        /// <summary>
        /// Resets read progress but keeps the route's structure. Counters on the route, building,
        /// staircase and place rows go to 0, device read, error and skipped flags go to 0, and all
        /// read rows are deleted. LICZBA_URZĄDZEŃ is left unchanged.
        /// </summary>
        public void ClearReads()
        {
            this.Row.LICZBA_ODCZYTÓW = 0;
            this.Row.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;
            this.Row.GetBuildingRows().ToList().ForEach(e => {e.LICZBA_ODCZYTÓW = 0; e.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;});
            this.Row.GetStaircaseRows().ToList().ForEach(e => {e.LICZBA_ODCZYTÓW = 0; e.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0;});
            this.Row.GetPlaceRows().ToList().ForEach(e => { e.LICZBA_ODCZYTÓW = 0; e.LICZBA_BŁĘDNYCH_ODCZYTÓW = 0; });
            this.Row.GetDeviceRows().ToList().ForEach(e => { e.ODCZYTANY = 0; e.BŁĘDNY_ODCZYT = 0; e.POMINIĘTY = 0; });  // mpg
            this.Row.GetReadWatermeterRows().ToList().ForEach(e => e.Delete());   // odczyty wodomierze
            this.Row.GetReadHeatCostAllocatorRows().ToList().ForEach(e => e.Delete());   // odczyty podzielniki
            this.Row.GetReadHeatMeterRows().ToList().ForEach(e => e.Delete());   // odczyty ciepłomierze
        }
    }
}
