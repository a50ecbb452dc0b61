/*
 * Maps source routes to rows of the local Route table by name. Reflect loads stored routes into
 * Reflection (name to Ids) and ReflectionBasic (Id to rows); CollectionToDictionary then adds each
 * incoming route to Dictionary, reusing a stored Id when its name is known and Guid.Empty
 * otherwise; SaveDictionary gives each Guid.Empty entry a new Id and bulk-inserts it. Reflect must
 * run before adding, or every route looks new.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ErikEJ.SqlCe;
using Torroza.Models;
using Torroza.Models.Routes;

namespace Torroza.Database.Local.Reflections
{
    public class Route : ReflectionBase<Local.Route>
    {
        #region public Dictionary<string, List<Guid>> Reflection;
        /// <summary>
        /// Keyed by route name; a name stored more than once keeps all its Ids, and lookups use the
        /// first.
        /// </summary>
        public Dictionary<string, List<Guid>> Reflection;
        #endregion

        #region public Route(Model model) : base(model)
        public Route(Model model) : base(model)
        {
            Reflection = new Dictionary<string, List<Guid>>();
        }
        #endregion

        #region protected override void Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Reflection?.Clear();
            }
            Reflection = null;

            base.Dispose(disposing);
        }
        #endregion

        #region protected override Guid OnFindInReflection(object obj)
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (!(obj is IRoute))
                throw new ArgumentException(nameof(obj));
            IRoute routeInterface = (IRoute)obj;

            if (Reflection.ContainsKey(routeInterface.Name))
                return Reflection[routeInterface.Name].FirstOrDefault();

            // Guid.Empty marks a route with no stored row; OnSaveDictionary treats such entries as
            // new.
            return Guid.Empty;
        }
        #endregion

        #region protected override void OnReflect()
        protected override void OnReflect()
        {
            Reflection?.Clear();
            Reflection = new Dictionary<string, List<Guid>>();
            // Both maps are rebuilt from Model.Route on each call, replacing their earlier
            // contents.
            Model.Route.GroupBy(e => e.Name).ToList().ForEach(item =>
            {
                Reflection.Add(item.Key, item.Select(e => e.Id).ToList());
            });

            ReflectionBasic?.Clear();
            ReflectionBasic = new Dictionary<Guid, List<Local.Route>>();
            Model.Route.GroupBy(e => e.Id).ToList().ForEach(item =>
            {
                ReflectionBasic.Add(item.Key, item.ToList());
            });
        }
        #endregion

        #region protected override Local.Route OnFindInDictionary(object obj)
        protected override Local.Route OnFindInDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (!(obj is IRoute))
                throw new ArgumentException(nameof(obj));
            IRoute routeInterface = (IRoute)obj;

            // Matches by name, not by key reference, so two route objects with the same name share
            // one entity; the scan is linear in the dictionary size.
            return Dictionary
                .Where(d => d.Key is IRoute && ((IRoute)d.Key).Name == routeInterface.Name)
                .Select(d => d.Value)
                .FirstOrDefault();
        }
        #endregion

        #region protected override Local.Route OnAddToDictionary(object obj)
        protected override Local.Route OnAddToDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (!(obj is IRoute))
                throw new ArgumentException(nameof(obj));
            IRoute iRoute = (IRoute)obj;

            // Only the first object with a given name becomes a key; later ones with that name get
            // the existing entity back.
            Local.Route entity = FindInDictionary(iRoute);
            if (entity == null)
            {
                entity = new Local.Route() { Id = FindInReflection(iRoute), Name = iRoute.Name };
                Dictionary.Add(iRoute, entity);
            }
            return entity;
        }
        #endregion

        #region protected override void OnSaveDictionary()
        protected override void OnSaveDictionary()
        {
            // Only entries still holding Guid.Empty are counted and written; routes found in the
            // database are left as they are.
            Model.ProgressObject.RouteTotal = Dictionary == null ? 0 : Dictionary.Count(e => e.Value.Id == Guid.Empty);
            int iteration = 0;
            // Rows are flushed every RouteTotal / 100 + 1 entries: with 250 new routes that is
            // every 3 rows, with under 100 every row.
            int iterationEvents = Model.ProgressObject.RouteTotal / 100 + 1;
            if (Model.ProgressObject.RouteTotal > 0)
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(new DataColumn("Id", typeof(Guid)));
                dataTable.Columns.Add(new DataColumn("Name", typeof(String)));

                if (Dictionary != null)
                    foreach (KeyValuePair<object, Local.Route> item in Dictionary.Where(e => e.Value.Id == Guid.Empty))
                    {
                        // The import gate is polled without waiting; if it is closed,
                        // AllowDisposeEvent is set and saving stops at once, so batches already
                        // copied stay in the table while rows still buffered in dataTable are not
                        // written even though their entities already hold new Ids.
                        if (!Model.AllowImportEvent.WaitOne(0))
                        {
                            Model.AllowDisposeEvent.Set();
                            return;
                        }
                        item.Value.Id = Guid.NewGuid();
                        item.Value.AddressNodeRoute.Clear();
                        DataRow dataRow = dataTable.NewRow();
                        dataRow["Id"] = item.Value.Id;
                        dataRow["Name"] = item.Value.Name;
                        dataTable.Rows.Add(dataRow);

                        if (++iteration % iterationEvents == 0)
                        {
                            // Each flush opens its own SqlCeBulkCopy on the model connection's
                            // data source, writes the buffered rows to Route, then empties the
                            // buffer and reports progress.
                            using (SqlCeBulkCopy sqlCeBulkCopy = new SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                            {
                                sqlCeBulkCopy.DestinationTableName = "Route";
                                sqlCeBulkCopy.WriteToServer(dataTable);
                            }
                            dataTable.Rows.Clear();
                            Model.ProgressObject.RouteCompleted = iteration;
                            Model.ProgressEvent();
                        }
                    }
                // Writes the rows left after the last full batch; this also runs when the count
                // divides evenly and the buffer is empty.
                using (SqlCeBulkCopy sqlCeBulkCopy = new SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                {
                    sqlCeBulkCopy.DestinationTableName = "Route";
                    sqlCeBulkCopy.WriteToServer(dataTable);
                }
                dataTable.Rows.Clear();
                Model.ProgressObject.RouteCompleted = iteration;
                Model.ProgressEvent();
            }
        }
        #endregion

        #region protected override void OnCollectionToDictionary(object obj)
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (!(obj is IModelsCollection<IRoute>))
                throw new ArgumentException(nameof(obj));

            IModelsCollection<IRoute> iCollectionRoute = obj as IModelsCollection<IRoute>;
            // An empty collection adds nothing and raises no progress event.
            if (iCollectionRoute.Any())
            {
                int iteration = 0;
                // Progress is raised every Count / 100 + 1 routes, so 250 routes raise it after
                // every third one.
                int iterationsEvent = iCollectionRoute.Count() / 100 + 1;
                foreach (IRoute iRoute in iCollectionRoute)
                {
                    AddToDictionary(iRoute);

                    // RouteCompleted is incremented from its current value, not reset here;
                    // OnSaveDictionary later overwrites it with its own count.
                    Model.ProgressObject.RouteCompleted++;
                    if (++iteration % iterationsEvent == 0)
                        Model.ProgressEvent();
                }
            }
        }
        #endregion

        ~Route()
        {
            Dispose(false);
        }
    }
}
