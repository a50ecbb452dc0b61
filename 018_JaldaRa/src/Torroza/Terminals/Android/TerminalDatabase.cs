/*
 * Holds a local copy of the terminal's routes database, which the Android Terminal copies off the
 * device and opens through this class. Loading the file turns the dataset's route rows into Route
 * objects in Routes. Adding, deleting and clearing reads changes both that list and the dataset,
 * then saves the file at once. When the terminal disconnects, it reads FilePath and
 * ChangesRejected to decide whether to write the file back to the device before deleting it.
 */
using Torroza.Assets.Logs;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Route = Torroza.Terminals.Android.Models.Route;

namespace Torroza.Terminals.Android
{
    /// <summary>
    /// База данных терминала
    /// </summary>
    public class TerminalDatabase : DatabaseBase
    {
        /// <summary>
        /// Информация о базе
        /// </summary>
        readonly Torroza.Terminals.Android.Database.Database _db;

        /// <summary>
        /// Маршруты терминала
        /// </summary>
        public ICollection<Route> Routes { get; private set; }

        /// <summary>
        /// Путь к файлу базы данных
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Set only by OnRejectChanged. The terminal then deletes the local copy without copying it
        /// back to the device.
        /// </summary>
        public bool ChangesRejected { get; private set; }

        /// <summary>
        /// Конструктор терминала
        /// </summary>
        /// <param name="dbFilePath">Путь к файлу базы данных</param>
        public TerminalDatabase(string dbFilePath)
        {
            if (String.IsNullOrEmpty(dbFilePath)) throw new ArgumentNullException("dbFilePath");
            // Checked before Load, so a missing copy fails with FileNotFoundException rather than
            // as a structure error.
            if (!File.Exists(dbFilePath)) throw new FileNotFoundException("Database not found", dbFilePath);
            this.FilePath = dbFilePath;
            this._db = new Torroza.Terminals.Android.Database.Database(dbFilePath);
            try
            {
                this._db.Load();
                // Only rows whose METIS_ID is null become routes, so a row with METIS_ID set never
                // appears in Routes or GetRoutes.
                this.Routes = _db.DataSetIs.Route.Select(e => new Route(e)).Where(e=>e.Row.IsMETIS_IDNull()).ToList();
            }
            catch (Exception e)
            {
                Torroza.Assets.Logs.Log.Current.Write(e);
                // Any load or mapping failure is logged and rethrown as InvalidDatabaseStructure;
                // the terminal's connect methods pass TerminalException through unchanged.
                throw new TerminalException(TerminalExceptionTypes.InvalidDatabaseStructure, e);
            }
        }
       

        protected override void OnDisposing()
        {
            this._db.Dispose();
            this.Routes.Clear();
        }

        #region DatabaseBase        

        public override IEnumerable<IRoute> GetRoutes()
        {
            return this.Routes;
        }

        public override void AddRoute(IRoute routeToAdd)
        {
            if (routeToAdd == null) throw new ArgumentNullException("routeToAdd");
            if (routeToAdd.Buildings == null) throw new ArgumentException("route.Buildings not set");
            if (!routeToAdd.Buildings.Any()) throw new ArgumentException("No buildings in route");
            // The buildings checks above ensure the new Route is built from a route with at least
            // one building.
            var newRoute = new Route(this._db.DataSetIs, routeToAdd);
            this.Routes.Add(newRoute);
            // Each change is saved immediately, so the local file is already current when the
            // terminal copies it to the device.
            this._db.Save();

        }

        public override void DeleteRoute(IRoute route)
        {
            if (route == null) throw new ArgumentNullException("route");

            Route routeToDelete = route as Route;
            if (routeToDelete == null) throw new ArgumentException("Route object shoult be object from Routes collection");
            if (!this.Routes.Contains(routeToDelete)) throw new ArgumentException("route is not in Routes collection");

            // The cast relies on Routes being the List created by ToList in the constructor.
            var index = ((List<Route>)this.Routes).IndexOf(routeToDelete);

            this.Routes.ElementAt(index).DeleteRoute();

            this.Routes.Remove(routeToDelete);
            this._db.Save();
        }

        public override void ClearReads(IRoute route)
        {
            if (route == null) throw new ArgumentNullException("route");

            Route routeToClear = route as Route;
            if (routeToClear == null) throw new ArgumentException("Route object shoult be object from Routes collection");
            if (!this.Routes.Contains(route)) throw new ArgumentException("route is not in Routes collection");

            var index = ((List<Route>)this.Routes).IndexOf(routeToClear);

            this.Routes.ElementAt(index).ClearReads();


            // After the route clears its own reads, the Reads collection of every measurement
            // point under all its address nodes is also emptied before saving.
            List<IMeasurementPoint> measurementPoints = this.Routes.ElementAt(index).GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).ToList();
            foreach (IMeasurementPoint measurementPoint in measurementPoints)
            {
                measurementPoint.Reads.Clear();
            }

            this._db.Save();
        }

        protected override void OnSaveChanges()
        {
            this._db.Save();
        }

        protected override void OnRejectChanged()
        {

            // Changes already written by Save stay in the local file; the flag only stops them
            // reaching the device.
            this.ChangesRejected = true;
        }
        #endregion


        /// <summary>
        /// Получит версию базы данных
        /// </summary>
        public Version GetDatabaseVersion()
        {
            // The major number comes from WERSJA_BAZY in the first Version row, and the minor
            // number is always 0.
            return new Version(this._db.DataSetIs.Version.FirstOrDefault().WERSJA_BAZY, 0);
        }

        /// <summary>
        /// Получить версию ПО
        /// </summary>
        /// <returns></returns>
        public Version GetSoftwareVersion()
        {
            // WERSJA_SOFTU from the first Version row is parsed as a dotted version string.
            return new Version(this._db.DataSetIs.Version.FirstOrDefault().WERSJA_SOFTU);
        }

    }
}
