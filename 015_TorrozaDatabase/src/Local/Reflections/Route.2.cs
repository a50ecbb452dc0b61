/*
 * Caches routes for a bulk import. Reflect loads the existing routes from the model into lookups
 * by name and by id. AddToDictionary and CollectionToDictionary collect incoming IRoute objects
 * into the in-memory Dictionary, reusing the id of a stored route with the same name.
 * SaveDictionary bulk-copies only the entries still holding Guid.Empty into the Route table as new
 * rows. Reflect must run before collecting; otherwise every route gets Guid.Empty and is written
 * as new. Progress counters and events on the model are updated throughout, and the import can be
 * cancelled between rows through AllowImportEvent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Torroza.Assets.Logs;
using System.Linq;
using Torroza.Models;
using Torroza.Models.Routes;
using ErikEJ.SqlCe;

namespace Torroza.Database.Local.Reflections
{
    /// <summary>
    /// Слой абстракции над словарями, хранящимися в памяти 
    /// необходимо для повышения производительности при вставке значений для избежания задвоения записей
    /// Формат ReflectionBase
    /// string - Guid  (string - это имя рефлексии к которой обращаемся, Guid - это идентификаторв рефлексии, берется из модели Model)
    /// Формат Dictionary
    /// object - T     (object - это пользовательский Value который нужно соотнести с id)
    /// </summary>
    public class Route : ReflectionBase<Local.Route>
    {
        /// <summary>
        /// Maps a route name to the ids of all stored routes with that name; lookups use the first
        /// id.
        /// </summary>
        public Dictionary<string, List<Guid>> Reflection;

        public Route(Model model) : base(model)
        {
            Reflection = new Dictionary<string, List<Guid>>();
        }

        // use C# destructor syntax for finalization code
        ~Route()
        {
            // simply call Dispose(false)
            Dispose(false);
        }

        /// <summary>
        /// Очистка закрытых полей
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Очистка закрытых полей
        /// </summary>
        /// <param name="disposing">Hактивима</param>
        public new void Dispose(bool disposing)
        {
            // Reflection is cleared only on an explicit dispose; the finalizer path just drops the
            // reference. The base class then handles its own dictionaries the same way.
            if (disposing)
            {
                if (Reflection != null)
                    Reflection.Clear();
            }

            Reflection = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Проверка наличия измерительного пункта внутри БД
        /// </summary>
        /// <param name="obj"></param>
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!(obj is IRoute))
                throw new ArgumentException("obj");

            var value = (IRoute)obj;

            // Example: if two stored routes are named A, the first of their ids is returned. An
            // unknown name gives Guid.Empty, which marks the route as new.
            return Reflection.ContainsKey(value.Name) ? Reflection[value.Name].FirstOrDefault() : Guid.Empty;
        }

        /// <summary>
        /// Установка рефлексии по всему агрегату
        /// </summary>
        protected override void OnReflect()
        {
            // Both lookups are rebuilt from scratch, so each call reflects the current contents of
            // Model.Route and nothing stale remains.
            if (Reflection != null)
                Reflection.Clear();

            Reflection = new Dictionary<string, List<Guid>>();

            // Grouping by name keeps duplicate names from throwing on Add and gathers all of their
            // ids.
            Model.Route
                .GroupBy(e => e.Name)
                .ToList()
                .ForEach(item => Reflection.Add(item.Key, item.Select(e => e.Id).ToList()));

            if (ReflectionBasic != null)
                ReflectionBasic.Clear();

            ReflectionBasic = new Dictionary<Guid, List<Local.Route>>();

            // Grouping by id builds the id-to-routes lookup held in ReflectionBasic.
            Model.Route
                .GroupBy(e => e.Id)
                .ToList()
                .ForEach(item => ReflectionBasic.Add(item.Key, item.ToList()));

        }

        /// <summary>
        /// Проверка наличия измерительного пункта внутри загрузочного словаря
        /// </summary>
        /// <param name="obj"></param>
        protected override Local.Route OnFindInDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!(obj is IRoute))
                throw new ArgumentException("obj");

            var value = (IRoute)obj;

            // Keys are the incoming IRoute objects themselves, so lookup relies on the objects'
            // own equality rather than on the route name.
            return !Dictionary.ContainsKey(value) ? null : Dictionary[value];
        }

        /// <summary>
        /// Добавление значения в загрузочный словарь
        /// </summary>
        /// <param name="obj">Значение, которое попадет в загрузочный словарь</param>
        protected override Local.Route OnAddToDictionary(Object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!(obj is IRoute))
                throw new ArgumentException("obj");

            var value = (IRoute)obj;
            // An existing entry is returned unchanged, so adding the same object twice yields one
            // entry.
            var route = FindInDictionary(value);

            if (route == null)
            {
                // The id comes from the name lookup. Guid.Empty here means no stored route has
                // this name, so the entry will be inserted on save.
                route = new Local.Route { Id = FindInReflection(value), Name = value.Name };
                Dictionary.Add(value, route);
            }

            return route;
        }

        protected override void OnSaveDictionary()
        {
            // Only entries with Guid.Empty are counted, since the rest already exist in the
            // database.
            Model.ProgressObject.RouteTotal = Dictionary != null ? Dictionary.Count(e => e.Value.Id == Guid.Empty) : 0;

            var count = 0;
            // Batch size is one hundredth of the total plus one, giving about a hundred flushes;
            // for example, 250 new routes give a batch of 3 and 50 give a batch of 1.
            var tem = Model.ProgressObject.RouteTotal / 100 + 1;

            if (Model.ProgressObject.RouteTotal > 0)
            {
                var dt = new DataTable();
                dt.Columns.Add(new DataColumn("Id", typeof(Guid)));
                dt.Columns.Add(new DataColumn("Name", typeof(string)));

                if (Dictionary != null)
                    foreach (var item in Dictionary.Where(e => e.Value.Id == Guid.Empty))
                    {
                        // A zero-timeout wait polls the cancel signal. If import is no longer
                        // allowed, AllowDisposeEvent is set and saving stops, and rows gathered
                        // since the last flush are not written.
                        if (!Model.AllowImportEvent.WaitOne(0))
                        {
                            Model.AllowDisposeEvent.Set();
                            return;
                        }

                        // The new id is written back into the cached route, so the entry no longer
                        // counts as new on a later save.
                        item.Value.Id = Guid.NewGuid();
                        item.Value.AddressNodeRoute.Clear();
                        var row = dt.NewRow();
                        row["Id"] = item.Value.Id;
                        row["Name"] = item.Value.Name;
                        dt.Rows.Add(row);

                        // Each full batch is bulk-copied to the Route table and the table is
                        // emptied, so memory stays bounded and progress is reported per batch.
                        if (++count % tem == 0)
                        {
                            using (var bulkCopy = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)) { DestinationTableName = "Route" })
                                bulkCopy.WriteToServer(dt);

                            dt.Rows.Clear();

                            Model.ProgressObject.RouteCompleted = count;
                            Model.ProgressEvent();
                        }
                    }

                // Writes the rows left after the last full batch; with 250 routes and batches of
                // 3, that is 1 row.
                using (var bulkCopy = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)) { DestinationTableName = "Route" })
                    bulkCopy.WriteToServer(dt);

                dt.Rows.Clear();

                Model.ProgressObject.RouteCompleted = count;
                Model.ProgressEvent();
            }
        }

        /// <summary>
        /// Добавление коллекции агрегатов в загрузочный словарь
        /// </summary>
        /// <param name="obj"></param>
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!(obj is IModelsCollection<IRoute>))
                throw new ArgumentException("obj");

            var collection = obj as IModelsCollection<IRoute>;

            if (collection.Any())
            {
                var count = 0;
                // Uses the same one-percent stepping as saving: with 1,000 routes, tem is 11 and
                // ProgressEvent fires every 11th route, while RouteCompleted counts every route.
                var tem = collection.Count() / 100 + 1;

                foreach (var item in collection)
                {
                    AddToDictionary(item);
                    Model.ProgressObject.RouteCompleted++;

                    if (++count % tem == 0)
                        Model.ProgressEvent();
                }
            }
        }
    }
}
