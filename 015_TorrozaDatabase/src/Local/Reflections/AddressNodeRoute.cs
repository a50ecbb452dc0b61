/*
 * Maps the links between routes and address nodes, in order, onto the local AddressNodeRoute
 * table. OnReflect first indexes the stored rows by route id and address node id. Each incoming
 * IRouteAddressNode is then added to the shared Dictionary, keyed by the source object. Its route
 * and address node are added through their own reflections, and its Id is taken from that index,
 * or Guid.Empty when the pair is not stored yet. OnSaveDictionary later bulk-copies only the
 * entries still holding Guid.Empty, so reflecting must happen before adding for existing rows to
 * be recognised.
 */
using Torroza.Models;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Database.Local.Reflections
{
    public class AddressNodeRoute : ReflectionBase<Database.Local.AddressNodeRoute>
    {
        /// <summary>
        /// Route id, then address node id, then the ids of the stored rows linking that pair.
        /// </summary>
        public Dictionary<Guid, Dictionary<Guid, List<Guid>>> Reflection;

        public AddressNodeRoute(Model model) : base(model)
        {
            Reflection = new Dictionary<Guid, Dictionary<Guid, List<Guid>>>();
        }

        /// <summary>
        /// Clearing happens only on an explicit dispose; the finalizer path just drops the
        /// reference before the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Reflection?.Clear();
            }
            Reflection = null;

            base.Dispose(disposing);
        }
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            if (!(obj is IRouteAddressNode))
            {
                throw new ArgumentException(nameof(obj));
            }
            IRouteAddressNode item = (IRouteAddressNode)obj;
            // Both parts are resolved to stored ids through their own reflections, so the lookup
            // works on database ids rather than on the objects themselves.
            Guid route_Id = Model.RouteReflection.FindInReflection(item.Route);
            Guid addressNode_Id = Model.AddressNodeReflection.FindInReflection(item.AddressNode);
            if (Reflection.ContainsKey(route_Id) && Reflection[route_Id].ContainsKey(addressNode_Id))
            {
                // If several stored rows link the same pair, the first id in the list is used.
                return Reflection[route_Id][addressNode_Id].FirstOrDefault();
            }
            // Guid.Empty is the marker OnSaveDictionary uses to pick out entries that still need
            // inserting.
            return Guid.Empty;
        }
        protected override void OnReflect()
        {
            // The index is rebuilt from scratch, so rows added since the last call become visible
            // only after reflecting again.
            Reflection?.Clear();
            Reflection = new Dictionary<Guid, Dictionary<Guid, List<Guid>>>();
            Model
                .AddressNodeRoute
                .GroupBy(e => e.Route_Id)
                .ToList()
                .ForEach(item =>
                {
                    Dictionary<Guid, List<Guid>> subDictionary = new Dictionary<Guid, List<Guid>>();
                    item.GroupBy(e => e.Addressnode_Id)
                        .ToList()
                        .ForEach(item2 =>
                        {
                            subDictionary.Add(item2.Key, item2.Select(e => e.Id).ToList());
                        });
                    // Only routes that have at least one address node get an entry in the outer
                    // map.
                    if (subDictionary.Any())
                    {
                        Reflection.Add(item.Key, subDictionary);
                    }
                });

            ReflectionBasic?.Clear();
            // Second index, from each row Id to the rows carrying that Id.
            ReflectionBasic = new Dictionary<Guid, List<Database.Local.AddressNodeRoute>>();
            Model
                .AddressNodeRoute
                .GroupBy(e => e.Id)
                .ToList()
                .ForEach(item =>
                {
                    ReflectionBasic.Add(item.Key, item.ToList());
                });
        }
        protected override Database.Local.AddressNodeRoute OnFindInDictionary(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            if (!(obj is IRouteAddressNode))
            {
                throw new ArgumentException(nameof(obj));
            }
            IRouteAddressNode item = (IRouteAddressNode)obj;
            // Matches on the names of the address node and the route, not on object identity, so
            // two distinct objects with equal names share one entry.
            return Dictionary
                .Where(d => d.Key is IRouteAddressNode && ((IRouteAddressNode)d.Key).AddressNode.Name == item.AddressNode.Name &&
                    ((IRouteAddressNode)d.Key).Route.Name == item.Route.Name)
                .Select(d => d.Value)
                .FirstOrDefault();
        }
        protected override Database.Local.AddressNodeRoute OnAddToDictionary(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            if (!(obj is IRouteAddressNode))
            {
                throw new ArgumentException(nameof(obj));
            }
            IRouteAddressNode item = (IRouteAddressNode)obj;
            // Looking up first keeps Dictionary.Add from meeting a key that is already present.
            Database.Local.AddressNodeRoute result = FindInDictionary(item);
            if (result == null)
            {
                // Registering the node and the route first lets OnSaveDictionary resolve their ids
                // when this row is written.
                Database.Local.AddressNode addressNode = Model.AddressNodeReflection.AddToDictionary(item.AddressNode);
                Database.Local.Route route = Model.RouteReflection.AddToDictionary(item.Route);

                result = new Database.Local.AddressNodeRoute()
                {
                    Id = FindInReflection(item),
                    AddressNode = addressNode,
                    Route = route,
                    OrderNumber = item.OrderNumer
                };
                Dictionary.Add(item, result);
            }
            return result;
        }
        protected override void OnSaveDictionary()
        {
            // Only entries whose Id is still Guid.Empty are counted, which means pairs not found
            // in the reflection.
            Model.ProgressObject.RouteAddressNodeTotal = Dictionary != null ? Dictionary.Where(e => e.Value.Id == Guid.Empty).Count() : 0;
            int current = 0;
            // Batch size for flushing and progress reports. For example, 250 pending rows gives
            // 250 / 100 + 1 = 3, so the table is written every 3 rows. Fewer than 100 rows gives
            // 1, so the table is written after every row.
            int iterPerRow = (Model.ProgressObject.RouteAddressNodeTotal / 100) + 1;
            if (Model.ProgressObject.RouteAddressNodeTotal > 0)
            {
                System.Data.DataTable table = new System.Data.DataTable();
                table.Columns.Add(new System.Data.DataColumn("Id", typeof(Guid)));
                table.Columns.Add(new System.Data.DataColumn("Route_Id", typeof(Guid)));
                table.Columns.Add(new System.Data.DataColumn("Addressnode_Id", typeof(Guid)));
                table.Columns.Add(new System.Data.DataColumn("Ordernumber", typeof(int)));

                if (Dictionary != null)
                {
                    foreach (KeyValuePair<object, Database.Local.AddressNodeRoute> item in Dictionary.Where(e => e.Value.Id == Guid.Empty))
                    {
                        // WaitOne(0) checks without blocking. When the import is no longer
                        // allowed, it signals that disposal may proceed and returns; batches
                        // already written stay, and rows still in the table are not written.
                        if (!Model.AllowImportEvent.WaitOne(0))
                        {
                            Model.AllowDisposeEvent.Set();
                            return;
                        }
                        Database.Local.AddressNode addressNode = item.Key != null ? Model.AddressNodeReflection.FindInDictionary(((IRouteAddressNode)item.Key).AddressNode) : null;
                        Database.Local.Route route = item.Key != null ? Model.RouteReflection.FindInDictionary(((IRouteAddressNode)item.Key).Route) : null;

                        // A fresh Id takes the entry out of the pending set for any later save.
                        // The navigation objects are replaced by their foreign key ids, with
                        // Guid.Empty when the related entry is not found.
                        item.Value.Id = Guid.NewGuid();
                        item.Value.Route = null;
                        item.Value.Route_Id = route != null ? route.Id : Guid.Empty;
                        item.Value.AddressNode = null;
                        item.Value.Addressnode_Id = addressNode != null ? addressNode.Id : Guid.Empty;

                        System.Data.DataRow row = table.NewRow();
                        row["Id"] = item.Value.Id;
                        row["Route_Id"] = item.Value.Route_Id;
                        row["Addressnode_Id"] = item.Value.Addressnode_Id;
                        row["OrderNumber"] = item.Value.OrderNumber;
                        table.Rows.Add(row);
                        // After each full batch, the rows are written, the table is emptied and
                        // the completed count is reported.
                        if ((++current % iterPerRow) == 0)
                        {
                            using (ErikEJ.SqlCe.SqlCeBulkCopy bulkCopy = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                            {
                                bulkCopy.DestinationTableName = "AddressNodeRoute";
                                bulkCopy.WriteToServer(table);
                            }

                            table.Rows.Clear();
                            Model.ProgressObject.RouteAddressNodeCompleted = current;
                            Model.ProgressEvent();
                        }
                    }
                }
                // Writes the rows left over after the last full batch. The table is empty here
                // when the pending count is an exact multiple of the batch size.
                using (ErikEJ.SqlCe.SqlCeBulkCopy bulkCopy = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                {
                    bulkCopy.DestinationTableName = "AddressNodeRoute";
                    bulkCopy.WriteToServer(table);
                }

                table.Rows.Clear();
                Model.ProgressObject.RouteAddressNodeCompleted = current;
                Model.ProgressEvent();
            }
        }
        
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            if (!(obj is IModelsCollection<IRouteAddressNode>))
            {
                throw new ArgumentException(nameof(obj));
            }
            // Accepts only a collection of IRouteAddressNode; any other type is rejected above.
            IModelsCollection<IRouteAddressNode> collection = obj as IModelsCollection<IRouteAddressNode>;
            if (collection.Any())
            {
                int current = 0;
                // Progress is raised once per batch. For example, 50 items gives 50 / 100 + 1 = 1,
                // so an event follows every item.
                int iterPerRow = (collection.Count() / 100) + 1;
                foreach (IRouteAddressNode item in collection)
                {
                    AddToDictionary(item);
                    // The completed counter grows per item, while the event fires only at batch
                    // boundaries.
                    Model.ProgressObject.RouteAddressNodeCompleted++;
                    if ((++current % iterPerRow) == 0)
                    {
                        Model.ProgressEvent();
                    }
                }
            }
        }
        /// <summary>
        /// The finalizer runs the non-disposing path, which only drops the Reflection reference.
        /// </summary>
        ~AddressNodeRoute()
        {
            Dispose(false);
        }
    }
}
