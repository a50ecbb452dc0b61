/*
 * Maps imported address nodes onto AddressNode rows of a local SQL Server Compact database and
 * writes the new ones in bulk. OnReflect indexes the rows already in the model by type, name and
 * parent id, so OnFindInReflection can reuse a stored row's Id for a matching incoming node.
 * OnCollectionToDictionary and OnAddToDictionary turn each incoming IAddressNode into a
 * Local.AddressNode in the inherited Dictionary, parents first. A node with no stored match gets
 * Guid.Empty as its Id. OnSaveDictionary then gives those entries fresh Ids level by level, from
 * the roots down, and bulk-copies them into the AddressNode and AddressNodeChildren tables.
 */
using Torroza.Assets.Logs;
using Torroza.Models;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Torroza.Database.Local.Reflections
{
    public class AddressNode : ReflectionBase<Local.AddressNode>
    {
        /// <summary>
        /// Index of stored rows, nested as address node type id, then name, then parent id
        /// (Guid.Empty for a root), then the Ids of every row sharing those three values; only
        /// OnReflect fills it.
        /// </summary>
        public Dictionary<int, Dictionary<string, Dictionary<Guid, List<Guid>>>> Reflection; // ReflectionID Ключ ReflectionType ОсноваID ID1-2-n

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"></param>
        public AddressNode(Model model) : base(model)
        {
            // Starts empty, so lookups made before the first OnReflect find nothing and return
            // Guid.Empty rather than failing on null.
            Reflection = new Dictionary<int, Dictionary<string, Dictionary<Guid, List<Guid>>>>();
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        ~AddressNode()
        {
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // The index is cleared only on an explicit dispose; the finalizer path just drops the
            // reference.
            if (disposing)
            {
                Reflection?.Clear();
            }
            this.Reflection = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Find in reflection
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (!(obj is IAddressNode)) throw new ArgumentException("obj");

            IAddressNode item = obj as IAddressNode;

            // Roots are looked up under Guid.Empty, the same key OnReflect uses for rows with a
            // null parent.
            Guid parent_Id = Guid.Empty;

            // A node can match a stored row only under the same stored parent, so the parent is
            // resolved first, recursively up to the root. An unmatched parent means the node
            // itself must be new.
            if (item.Parent != null)
            {
                parent_Id = FindInReflection(item.Parent);
                if (parent_Id == Guid.Empty)
                    return Guid.Empty;
            }

            // When several stored rows share type, name and parent, the first listed Id is reused.
            // For example, two stored roots of type 3 with the same name both sit under
            // [3][name][Guid.Empty], and only the first is returned.
            if (Reflection.ContainsKey((int)item.Type) && Reflection[(int)item.Type].ContainsKey(item.Name) && Reflection[(int)item.Type][item.Name].ContainsKey(parent_Id))
                return Reflection[(int)item.Type][item.Name][parent_Id].FirstOrDefault();

            return Guid.Empty;
        }

        /// <summary>
        /// On reflect
        /// </summary>
        protected override void OnReflect()
        {
            Reflection?.Clear();
            Reflection = new Dictionary<int, Dictionary<string, Dictionary<Guid, List<Guid>>>>();
            // Rebuilds the three-level index from every AddressNode row in the model.
            this.Model.AddressNode.GroupBy(e => e.AddressNodeType_Id).ToList().ForEach(item =>
            {
                Dictionary<string, Dictionary<Guid, List<Guid>>> subDictionary = new Dictionary<string, Dictionary<Guid, List<Guid>>>();
                item.GroupBy(e => e.Name).ToList().ForEach(item2 =>
                {
                    Dictionary<Guid, List<Guid>> subDictionary2 = new Dictionary<Guid, List<Guid>>();
                    item2.GroupBy(e => e.AddressNode_Id).ToList().ForEach(item3 =>
                    {
                        // Null parent ids are stored under Guid.Empty, matching the root key used
                        // by OnFindInReflection.
                        subDictionary2.Add(item3.Key ?? Guid.Empty, item3.Select(e => e.Id).ToList());
                    });
                    if (subDictionary2.Any())
                        subDictionary.Add(item2.Key, subDictionary2);
                });
                if (subDictionary.Any())
                    Reflection.Add(item.Key, subDictionary);
            });

            ReflectionBasic?.Clear();
            ReflectionBasic = new Dictionary<Guid, List<Local.AddressNode>>();
            // Maps each stored Id to the rows carrying it; with unique Ids every list holds one
            // row.
            this.Model.AddressNode.GroupBy(e => e.Id).ToList().ForEach(item =>
            {
                ReflectionBasic.Add(item.Key, item.ToList());
            });
        }


        protected override Local.AddressNode OnFindInDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (!(obj is IAddressNode)) throw new ArgumentNullException("obj");

            IAddressNode item = (IAddressNode)obj;

            // Entries are keyed by the incoming object itself, so a match depends on that object's
            // equality.
            if (!Dictionary.ContainsKey(item))
                return null;

            return Dictionary[item];
        }

        protected override Local.AddressNode OnAddToDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (!(obj is IAddressNode)) throw new ArgumentNullException("obj");

            IAddressNode item = (IAddressNode)obj;
            Local.AddressNode parent = null;

            // Adding the parent first ensures every entry's parent is also in Dictionary, which
            // the Dictionary[parent] indexer in OnSaveDictionary relies on.
            if (item.Parent != null)
                parent = (AddToDictionary(item.Parent));

            // A node reached both directly and as another node's parent is created once; later
            // calls return the same entity.
            var dateNew = FindInDictionary(item);

            if (dateNew == null)
            {
                // A real Id from the index means the row already exists, so OnSaveDictionary skips
                // it; Guid.Empty marks the entity for insertion.
                dateNew = new Local.AddressNode
                {
                    Id = FindInReflection(item),
                    AddressNode2 = parent,
                    AddressNodeType_Id = (Int32)item.Type,
                    Name = item.Name,
                    Owner = item.Owner,
                    Comment = item.Comment
                };
                Dictionary.Add(item, dateNew);
            }
            return dateNew;
        }
        /// <summary>
        /// Save in dBase
        /// </summary>
        protected override void OnSaveDictionary()
        {
            // Only entries still holding Guid.Empty are new, so only they are counted.
            this.Model.ProgressObject.AddressNodeTotal = Dictionary != null ? Dictionary.Count(e => e.Value.Id == Guid.Empty) : 0;
            int counterAll = 0;
            // Flush and progress interval is total / 100 + 1. For example, 250 new nodes give 3
            // and 50 give 1; the +1 keeps the interval above zero when the total is under 100.
            int onecentPregress = this.Model.ProgressObject.AddressNodeTotal / 100 + 1;

            if (this.Model.ProgressObject.AddressNodeTotal > 0)
            {
                DataTable thisDataTable = new DataTable();
                thisDataTable.Columns.Add(new DataColumn("Id", typeof(Guid)));
                thisDataTable.Columns.Add(new DataColumn("AddressNode_Id", typeof(Guid)));
                thisDataTable.Columns.Add(new DataColumn("AddressNodeType_Id", typeof(Int32)));
                thisDataTable.Columns.Add(new DataColumn("Name", typeof(String)));
                thisDataTable.Columns.Add(new DataColumn("Owner", typeof(String)));
                thisDataTable.Columns.Add(new DataColumn("Comment", typeof(String)));

                DataTable thisChildDataTable = new DataTable();
                thisChildDataTable.Columns.Add(new DataColumn("AddressNode_Id", typeof(Guid)));
                thisChildDataTable.Columns.Add(new DataColumn("AddressNode_Child_Id", typeof(Guid)));

                List<KeyValuePair<Object, Local.AddressNode>> selectedDictionary;

                // Each pass takes the unsaved entries whose parent is absent or already has an Id,
                // so a parent always gets its Id before its children. For a new root R with child
                // C and grandchild G, pass one picks R, pass two picks C and pass three picks G. A
                // child of a stored node goes in the first pass. Each pass gives an Id to every
                // entry it selects, so the loop ends once no entry is left without one.
                while (
                    (selectedDictionary = Dictionary.Where(
                        e => e.Value.Id == Guid.Empty && (((IAddressNode)e.Key).Parent == null || Dictionary[((IAddressNode)e.Key).Parent].Id != Guid.Empty))
                        .ToList()
                        ).Any())
                {
                    foreach (var item in selectedDictionary)
                    {
                        // Polls the import gate without waiting. When the gate is not set, the
                        // method signals AllowDisposeEvent and returns, and rows gathered since
                        // the last flush are never written.
                        if (!this.Model.AllowImportEvent.WaitOne(0))
                        {
                            this.Model.AllowDisposeEvent.Set();
                            return;
                        }

                        // The parent's Id was set in an earlier pass or came from a stored row.
                        Local.AddressNode parentItem = (item.Key != null && ((IAddressNode)item.Key).Parent != null ? this.FindInDictionary(((IAddressNode)item.Key).Parent) : null);

                        // Сброс свойств объекта
                        item.Value.AddressNode1.Clear();
                        // Related collections and the parent reference are emptied, so the entity
                        // keeps only the scalar values written below. The parent is then given by
                        // AddressNode_Id.
                        item.Value.AddressNode2 = null;
                        item.Value.AddressNodeRoute.Clear();
                        item.Value.MeasurementPoint.Clear();

                        // Новый Id объекта
                        item.Value.Id = Guid.NewGuid();
                        // A root gets a null AddressNode_Id, which the row stores as DBNull.
                        item.Value.AddressNode_Id = parentItem != null ? parentItem.Id : new Nullable<Guid>();
                        DataRow thisDataTableRow = thisDataTable.NewRow();
                        thisDataTableRow["Id"] = item.Value.Id;
                        thisDataTableRow["AddressNode_Id"] = item.Value.AddressNode_Id == null ? (object)DBNull.Value : item.Value.AddressNode_Id;
                        thisDataTableRow["AddressNodeType_Id"] = item.Value.AddressNodeType_Id;
                        thisDataTableRow["Name"] = item.Value.Name ?? (object)DBNull.Value;
                        thisDataTableRow["Owner"] = item.Value.Owner ?? (object)DBNull.Value;
                        thisDataTableRow["Comment"] = item.Value.Comment ?? (object)DBNull.Value;
                        thisDataTable.Rows.Add(thisDataTableRow);

                        // Смотрим возможного родителя
                        if (item.Value.AddressNode_Id != null)
                        {
                            // Each child also gets a link row of (parent Id, child Id) in
                            // AddressNodeChildren.
                            DataRow thisChildDataTableRow = thisChildDataTable.NewRow();
                            thisChildDataTableRow["AddressNode_Id"] = item.Value.AddressNode_Id;
                            thisChildDataTableRow["AddressNode_Child_Id"] = item.Value.Id;
                            thisChildDataTable.Rows.Add(thisChildDataTableRow);
                        }

                        // After every onecentPregress rows, both tables are bulk-copied and
                        // cleared, which keeps the in-memory tables small and advances progress.
                        if (++counterAll % onecentPregress == 0)
                        {
                            try
                            {
                                // SqlBulkCopy
                                using (ErikEJ.SqlCe.SqlCeBulkCopy sqlBulk = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + this.Model.Connection.DataSource))
                                {
                                    // AddressNode rows are written before the link rows that refer
                                    // to them.
                                    sqlBulk.DestinationTableName = "AddressNode";
                                    sqlBulk.WriteToServer(thisDataTable);
                                }
                                thisDataTable.Rows.Clear();

                                if (thisChildDataTable.Rows != null && thisChildDataTable.Rows.Count > 0)
                                {
                                    // SqlBulkCopy
                                    using (ErikEJ.SqlCe.SqlCeBulkCopy sqlBulk = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + this.Model.Connection.DataSource))
                                    {
                                        sqlBulk.DestinationTableName = "AddressNodeChildren";
                                        sqlBulk.WriteToServer(thisChildDataTable);
                                    }
                                    thisChildDataTable.Rows.Clear();
                                }
                                this.Model.ProgressObject.AddressNodeCompleted = counterAll;
                                this.Model.ProgressEvent();
                            }
                            catch (Exception ex)
                            {
                                // Failures are logged with the class and method name, then
                                // rethrown, so the save stops.
                                Log.Current.Write(this.GetType().Name + "; " + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                                throw;
                            }
                        }
                    }

                    // SqlBulkCopy
                    using (ErikEJ.SqlCe.SqlCeBulkCopy sqlBulk = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + this.Model.Connection.DataSource))
                    {
                        // The remainder of each pass is flushed before the next pass starts, so
                        // every parent row reaches the database before its children's rows.
                        sqlBulk.DestinationTableName = "AddressNode";
                        sqlBulk.WriteToServer(thisDataTable);
                    }
                    thisDataTable.Rows.Clear();

                    if (thisChildDataTable.Rows != null && thisChildDataTable.Rows.Count > 0)
                    {
                        // SqlBulkCopy
                        using (ErikEJ.SqlCe.SqlCeBulkCopy sqlBulk = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + this.Model.Connection.DataSource))
                        {
                            sqlBulk.DestinationTableName = "AddressNodeChildren";
                            sqlBulk.WriteToServer(thisChildDataTable);
                        }
                        thisChildDataTable.Rows.Clear();
                    }
                    // The completed count is reported only at flushes, not after each row.
                    this.Model.ProgressObject.AddressNodeCompleted = counterAll;
                    this.Model.ProgressEvent();
                }
            }
        }
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (!(obj is IModelsCollection<IAddressNode>)) throw new ArgumentException("obj");

            IModelsCollection<IAddressNode> collection = obj as IModelsCollection<IAddressNode>;

            if (collection.Any())
            {
                // Каждый процент увеличиваем проценты
                int counterAll = 0;
                // Uses the same step formula as the save, so 250 items fire a progress event every
                // 3 items.
                int onecentPregress = collection.Count() / 100 + 1;

                foreach (IAddressNode item in collection)
                {
                    // AddToDictionary also adds each item's parents, but only collection items are
                    // counted toward progress.
                    this.AddToDictionary(item);
                    // The counter is incremented from whatever value it already holds and is not
                    // reset here.
                    ++this.Model.ProgressObject.AddressNodeCompleted;

                    if (++counterAll % onecentPregress == 0)
                        this.Model.ProgressEvent();
                }
            }
        }
    }
}
