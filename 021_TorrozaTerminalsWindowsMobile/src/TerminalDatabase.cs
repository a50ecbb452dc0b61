/*
 * Opens a local .sdf copy of the terminal database, checks its version compatibility, loads it,
 * and exposes the exported routes as an in-memory list. Adding or deleting a route updates both
 * that list and the database, and ClearReads empties reads in both. Rejecting changes only sets a
 * flag, which the owning terminal checks before uploading the file. Disposing closes the database
 * and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AT.Models.Devices;
using Torroza.Assets.Logs;
using Torroza.Models.Routes;
using Torroza.Terminals.WindowsMobile.Models;
using Route = Torroza.Terminals.WindowsMobile.Models.Route;

namespace Torroza.Terminals.WindowsMobile {
    public class TerminalDatabase : DatabaseBase {
        private readonly Database.Database _db;

        public ICollection<Route> Routes { get; private set; }

        public string FilePath { get; private set; }
        public bool ChangesRejected { get; private set; }

        public TerminalDatabase(string sdfFilePath) {
            if (String.IsNullOrEmpty(sdfFilePath)) {
                throw new ArgumentNullException("sdfFilePath");
            }

            if (!File.Exists(sdfFilePath)) {
                throw new FileNotFoundException("Database not found", sdfFilePath);
            }

            FilePath = sdfFilePath;

            _db = new Database.Database(sdfFilePath, new Version(String.Format("{0}.0", "1.8.8")));

            // The data is loaded only when both the database and the software are supported. A
            // load failure is logged and reported as an invalid database structure.
            if (_db.DatabaseIsSupportVersion && _db.SoftwareIsSupportVersion) {

                try {
                    _db.Load();
                } catch (Exception e) {
                    Log.Current.Write(e);
                    throw new TerminalException(TerminalExceptionTypes.InvalidDatabaseStructure, e);
                }

                // Only routes carrying either of the two export flags are wrapped. Other routes
                // stay in the data set but are never listed.
                Routes = _db.DataSet.Route.Where(e => e.IsExportByInkasentPc3 || e.IsExportByInkasentMT).Select(e => new Route(e)).ToList();
            } else {

                // If either required version exceeds the actual one, the terminal software is too
                // old. Any other unsupported combination means the software is newer than
                // supported.
                if (_db.SupportDatabaseVersion > _db.DatabaseVersion || _db.SupportSoftwareVersion > _db.SoftwareVersion) {
                    throw new TerminalException(TerminalExceptionTypes.TerminalSoftwareTooOld);
                }

                throw new TerminalException(TerminalExceptionTypes.TerminalSoftwareIsGreater);
            }
        }

        protected override void OnDisposing() {
            _db.Dispose();
            Routes.Clear();
            if (File.Exists(FilePath)) {
                File.Delete(FilePath);
            }
        }

        public override IEnumerable<IRoute> GetRoutes() {
            return Routes;
        }

        public override void AddRoute(IRoute routeToAdd) {
            if (routeToAdd == null) {
                throw new ArgumentNullException("routeToAdd");
            }

            if (routeToAdd.Buildings == null) {
                throw new ArgumentException("route.Buildings not set");
            }
            
            if (!routeToAdd.Buildings.Any()) {
                throw new ArgumentException("No buildings in route");
            }

            // The new Route is built inside the data set, then added to the list and saved
            // immediately, so no separate save is needed.
            var newRoute = new Route(_db.DataSet, routeToAdd);

            Routes.Add(newRoute);

            _db.Save();
        }

        public override void DeleteRoute(IRoute route) {
            if (route == null) {
                throw new ArgumentNullException("route");
            }

            // Only Route instances already held in Routes are accepted, because deletion needs
            // their underlying row id.
            var expendedRoute = route as Route;

            if (expendedRoute == null) {
                throw new ArgumentException("Route object shoult be object from Routes collection");
            }

            if (!Routes.Contains(expendedRoute)) {
                throw new ArgumentException("route is not in Routes collection");
            }

            Routes.Remove(expendedRoute);
            _db.DeleteRoute(expendedRoute.Row.Id);
        }

        public override void ClearReads(IRoute route) {
            if (route == null) {
                throw new ArgumentNullException("route");
            }
            
            var expendedRoute = route as Route;

            if (expendedRoute == null) {
                throw new ArgumentException("Route object shoult be object from Routes collection");
            }

            if (!Routes.Contains<IRoute>(route)) {
                throw new ArgumentException("route is not in Routes collection");
            }

            // Reads are cleared in memory on every measurement point of every address node in the
            // route. After that, the stored reads for the route row are erased.
            route.GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).ToList().ForEach(e => e.Reads.Clear());
            _db.EraseRouteReads(expendedRoute.Row);
        }


        protected override void OnSaveChanges() {
            _db.Save();
        }

        protected override void OnRejectChanged() {
            ChangesRejected = true;
        }
    }
}
