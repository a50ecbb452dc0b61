/*
 * Opens a terminal database file, loads its data set and exposes its routes as Route objects,
 * leaving out rows that carry a METIS_ID. Adding a route, deleting one and clearing reads each
 * change the data set through Route and then save the whole database. Rejecting changes only
 * records a flag. Disposing releases the database and empties the route list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Torroza.Models.Routes;
using Torroza.Terminals.SonarMobile1.Models;

namespace Torroza.Terminals.SonarMobile1
{
    public class TerminalDatabase : DatabaseBase
    {
        private readonly Android.Database.Database _db;

        #region Properties

        public ICollection<Route> Routes { get; private set; }
        public string FilePath { get; private set; }
        public bool ChangesRejected { get; private set; }

        #endregion

        #region Construction

        public TerminalDatabase(string dbFilePath)
        {
            // A null or empty path and a missing file throw before loading starts, so these errors
            // are not wrapped in a TerminalException.
            if (string.IsNullOrEmpty(dbFilePath))
                throw new ArgumentNullException("dbFilePath");

            if (!File.Exists(dbFilePath))
                throw new FileNotFoundException("Database not found", dbFilePath);

            FilePath = dbFilePath;
            _db = new Android.Database.Database(dbFilePath);

            // Any failure while loading or building routes is logged and rethrown as an
            // invalid-structure TerminalException, with the first error as the inner exception.
            try
            {
                _db.Load();

                // ToList yields a List<Route>; DeleteRoute and ClearReads cast Routes to that type
                // for IndexOf.
                Routes = _db.DataSetIs.Route
                    .Select(e => new Route(e))
                    .Where(e => e.Row.IsMETIS_IDNull()) //do not use metis reads
                    .ToList();
            }
            catch (Exception ex)
            {
                Torroza.Assets.Logs.Log.Current.Write(ex);
                throw new Torroza.Terminals.TerminalException(TerminalExceptionTypes.InvalidDatabaseStructure, ex);
            }
        }

        #endregion

        #region Methods

        protected override void OnDisposing()
        {
            _db.Dispose();
            Routes.Clear();
        }

        public override IEnumerable<IRoute> GetRoutes()
        {
            return Routes;
        }

        public override void AddRoute(IRoute route)
        {
            if (route == null)
                throw new ArgumentNullException("route");

            if (route.Buildings == null)
                throw new ArgumentException("route.Buildings not set");

            if (route.Buildings.Any() == false)
                throw new ArgumentException("No buildings in route");

            // The given route is copied into new rows of this data set, and only that copy goes
            // into Routes.
            var newRoute = new Route(_db.DataSetIs, route);

            Routes.Add(newRoute);

            _db.Save();
        }

        public override void DeleteRoute(IRoute route)
        {
            if (route == null)
                throw new ArgumentNullException("route");

            var routeDb = route as Route;
            if (routeDb == null)
                throw new ArgumentException("Route object shoult be object from Routes collection");

            if (Routes.Contains(routeDb) == false)
                throw new ArgumentException("route is not in Routes collection");

            var index = ((List<Route>)Routes).IndexOf(routeDb);

            // The route's rows are removed through the Route before it leaves the list, and then
            // the file is saved.
            Routes.ElementAt(index).DeleteRoute();

            Routes.Remove(routeDb);

            _db.Save();
        }

        public override void ClearReads(IRoute route)
        {
            if (route == null)
                throw new ArgumentNullException("route");

            var routeDb = route as Route;
            if (routeDb == null)
                throw new ArgumentException("Route object shoult be object from Routes collection");

            if (Routes.Contains(route) == false)
                throw new ArgumentException("route is not in Routes collection");

            var index = ((List<Route>)Routes).IndexOf(routeDb);

            // Reads are cleared in two steps: first through the Route, then by emptying the Reads
            // of every measurement point on every address node it returns.
            Routes.ElementAt(index).ClearReads();

            var measurementPoints = Routes.ElementAt(index).GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).ToList();

            foreach (var measurementPoint in measurementPoints)
            {
                measurementPoint.Reads.Clear();
            }

            _db.Save();
        }

        protected override void OnSaveChanges()
        {
            _db.Save();
        }

        protected override void OnRejectChanged()
        {
            // Only the flag is set; nothing in the data set is reverted here.
            ChangesRejected = true;
        }

        public Version GetDatabaseVersion()
        {
            // Reads the first version row and makes the database version major.0, so 5 gives 5.0.
            // If the Version table is empty, FirstOrDefault returns null.
            return new Version(_db.DataSetIs.Version.FirstOrDefault().WERSJA_BAZY, 0);
        }

        public Version GetSoftwareVersion()
        {
            // Version parses the software version text, so it needs a form such as "1.2"; any
            // other text throws.
            return new Version(_db.DataSetIs.Version.FirstOrDefault().WERSJA_SOFTU);
        }

        #endregion
    }
}
