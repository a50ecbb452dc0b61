/*
 * Matches incoming route-to-address-node links against rows already stored in the local database
 * and bulk-inserts the ones that are new. OnReflect indexes the stored rows by route and address
 * node. OnAddToDictionary turns each incoming IRouteAddressNode into an entity, reusing a stored
 * Id found through that index or leaving Guid.Empty. OnSaveDictionary then inserts only the
 * entities still holding Guid.Empty, in batches, through SqlCeBulkCopy. Route and address-node
 * entities come from Model.RouteReflection and Model.AddressNodeReflection, so a new route or node
 * gets a non-empty key here only if its own dictionary was saved first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Models.Routes;

namespace Torroza.Database.Local.Reflections
{
    public class AddressNodeRoute : ReflectionBase<Database.Local.AddressNodeRoute>
    {
        /// <summary>
        /// Two-level index of stored rows: Route_Id, then Addressnode_Id, then the Ids of every row
        /// with that pair; a list because nothing stops duplicate pairs in the table.
        /// </summary>
        public Dictionary<Guid, Dictionary<Guid, List<Guid>>> Reflection;

        public AddressNodeRoute(Database.Local.Model model)
            : base(model)
        {
            Reflection = new Dictionary<Guid, Dictionary<Guid, List<Guid>>>();
        }

        ~AddressNodeRoute()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only a disposing call empties the index, but both paths drop the reference before the
        /// base class is disposed.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Reflection != null)
                    Reflection.Clear();
            }
            Reflection = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resolves the route and address node to their stored Ids through the other reflections,
        /// then looks up the pair; with several rows for a pair the first listed Id wins, and an
        /// unknown pair gives Guid.Empty, which later marks the entity as new.
        /// </summary>
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is IRouteAddressNode))
                throw new ArgumentException("obj");

            var item = (IRouteAddressNode)obj;
            var id1 = Model.RouteReflection.FindInReflection(item.Route);
            var id2 = Model.AddressNodeReflection.FindInReflection(item.AddressNode);

            if (Reflection.ContainsKey(id1) && Reflection[id1].ContainsKey(id2))
                return Reflection[id1][id2].FirstOrDefault();

            return Guid.Empty;
        }

        /// <summary>
        /// Rebuilds both indexes from scratch out of the current Model.AddressNodeRoute rows, so it
        /// reflects whatever the table held at call time.
        /// </summary>
        protected override void OnReflect()
        {
            if (Reflection != null)
                Reflection.Clear();

            Reflection = new Dictionary<Guid, Dictionary<Guid, List<Guid>>>();

            Model.AddressNodeRoute.GroupBy(e => e.Route_Id).ToList().ForEach((item) =>
            {
                var subDictionary = new Dictionary<Guid, List<Guid>>();
                item.GroupBy(e => e.Addressnode_Id).ToList().ForEach((item2) =>
                {
                    subDictionary.Add(item2.Key, item2.Select(e => e.Id).ToList());
                });

                // A route group always has at least one row, so the sub-dictionary is never empty
                // here; the check only keeps empty entries out of the index.
                if (subDictionary.Any())
                    Reflection.Add(item.Key, subDictionary);
            });

            if (ReflectionBasic != null)
                ReflectionBasic.Clear();

            // Flat index by row Id; since Id is the key each list normally holds one entity.
            ReflectionBasic = new Dictionary<Guid, List<Local.AddressNodeRoute>>();
            Model.AddressNodeRoute.GroupBy(e => e.Id).ToList().ForEach((item) =>
            {
                ReflectionBasic.Add(item.Key, item.ToList());
            });
        }

        protected override Database.Local.AddressNodeRoute OnFindInDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is IRouteAddressNode))
                throw new ArgumentException("obj");

            var item = (IRouteAddressNode)obj;
            return Dictionary.ContainsKey(item) ? Dictionary[item] : null;
        }

        /// <summary>
        /// Idempotent per source item: a second call with the same item returns the cached entity.
        /// The related address node and route are added to their own dictionaries as a side effect,
        /// so calling this also queues them for saving.
        /// </summary>
        protected override Database.Local.AddressNodeRoute OnAddToDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is IRouteAddressNode))
                throw new ArgumentException("obj");

            var item = (IRouteAddressNode)obj;
            var return_value = FindInDictionary(item);
            if (return_value == null)
            {
                var id = FindInReflection(item);
                var an = Model.AddressNodeReflection.AddToDictionary(item.AddressNode);
                var route = Model.RouteReflection.AddToDictionary(item.Route);
                return_value = new Database.Local.AddressNodeRoute() { Id = id, AddressNode = an, Route = route, OrderNumber = item.OrderNumer };
                Dictionary.Add(item, return_value);
            }

            return return_value;
        }

        /// <summary>
        /// Inserts only entities whose Id is still Guid.Empty, i.e. pairs not found in the stored
        /// table; entities that matched a stored row are left untouched.
        /// </summary>
        protected override void OnSaveDictionary()
        {
            Model.ProgressObject.RouteAddressNodeTotal = Dictionary != null ? Dictionary.Count(e => e.Value.Id == Guid.Empty) : 0;
            int completed_count = 0;
            // Batch size is roughly one percent of the work: for 250 new rows point is 3, so a
            // bulk copy and a progress event happen every third row; below 100 rows point is 1 and
            // every row is flushed alone.
            int point = (Model.ProgressObject.RouteAddressNodeTotal / 100) + 1;
            if (Model.ProgressObject.RouteAddressNodeTotal > 0)
            {
                var dt = new System.Data.DataTable();
                dt.Columns.Add(new System.Data.DataColumn("Id", typeof(Guid)));
                dt.Columns.Add(new System.Data.DataColumn("Route_Id", typeof(Guid)));
                dt.Columns.Add(new System.Data.DataColumn("Addressnode_Id", typeof(Guid)));
                dt.Columns.Add(new System.Data.DataColumn("Ordernumber", typeof(int)));

                if (Dictionary != null)
                {
                    foreach (var item in Dictionary.Where(e => e.Value.Id == Guid.Empty))
                    {
                        // Non-blocking check; when import is no longer allowed the loop signals
                        // that disposal may proceed and stops, so rows buffered since the last
                        // flush are not written even though their entities already carry new Ids.
                        if (!Model.AllowImportEvent.WaitOne(0))
                        {
                            Model.AllowDisposeEvent.Set();
                            return;
                        }

                        var an = item.Key != null ? Model.AddressNodeReflection.FindInDictionary(((IRouteAddressNode)item.Key).AddressNode) : null;
                        var route = item.Key != null ? Model.RouteReflection.FindInDictionary(((IRouteAddressNode)item.Key).Route) : null;

                        // A fresh Id is assigned here, and the navigation references are replaced
                        // by key values read from the related entities' Ids, which are Guid.Empty
                        // when no related entity is found.
                        item.Value.Id = Guid.NewGuid();
                        item.Value.Route = null;
                        item.Value.Route_Id = route != null ? route.Id : Guid.Empty;
                        item.Value.AddressNode = null;
                        item.Value.Addressnode_Id = an != null ? an.Id : Guid.Empty;

                        var dr = dt.NewRow();
                        dr["Id"] = item.Value.Id;
                        dr["Route_Id"] = item.Value.Route_Id;
                        dr["Addressnode_Id"] = item.Value.Addressnode_Id;
                        dr["OrderNumber"] = item.Value.OrderNumber;
                        dt.Rows.Add(dr);
                        // Flushes the buffered rows at each multiple of point and clears the table
                        // so each bulk copy sends only the new batch.
                        if ((++completed_count % point) == 0)
                        {
                            using (var bc = new ErikEJ.SqlCe.SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
                            {
                                bc.DestinationTableName = "AddressNodeRoute";
                                bc.WriteToServer(dt);
                            }
                            dt.Rows.Clear();
                            Model.ProgressObject.RouteAddressNodeCompleted = completed_count;
                            Model.ProgressEvent();
                        }
                    }
                }
                
                // Writes whatever remains after the last full batch; when the count was an exact
                // multiple of point this sends an empty table.
                using (var bc = new ErikEJ.SqlCe.SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
                {
                    bc.DestinationTableName = "AddressNodeRoute";
                    bc.WriteToServer(dt);
                }

                dt.Rows.Clear();
                Model.ProgressObject.RouteAddressNodeCompleted = completed_count;
                Model.ProgressEvent();
            }
        }

        /// <summary>
        /// Feeds every item through AddToDictionary and advances the shared completed counter by
        /// one per item, raising a progress event every point items (e.g. 250 items gives a point
        /// of 3).
        /// </summary>
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is Models.IModelsCollection<IRouteAddressNode>))
                throw new ArgumentException("obj");

            var collection = obj as Models.IModelsCollection<IRouteAddressNode>;
            if (collection.Any())
            {
                int completed_count = 0;
                int point = (collection.Count() / 100) + 1;
                foreach (var item in collection)
                {
                    AddToDictionary(item);
                    Model.ProgressObject.RouteAddressNodeCompleted++;
                    if ((++completed_count % point) == 0)
                        Model.ProgressEvent();
                }
            }
        }
    }
}
