/*
 * Maps imported IPinDeviceType objects to local PinDeviceType entities keyed by device type and
 * bulk-inserts the new ones into the PinDeviceType table. OnReflect indexes stored rows by
 * DeviceType_Id, so OnFindInReflection can reuse an existing row's Id. Guid.Empty marks an entity
 * with no stored match. OnCollectionToDictionary adds each source item once through
 * AddToDictionary. OnSaveDictionary gives the Guid.Empty entries new Ids and writes them in
 * batches with SqlCeBulkCopy, reporting progress.
 */
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Database.Local.Reflections
{
    public class PinDeviceType : ReflectionBase<Torroza.Database.Local.PinDeviceType>
    {
        /// <summary>
        /// Built by OnReflect: maps DeviceType_Id to the Ids of all stored rows with that type.
        /// </summary>
        public Dictionary<int, List<Guid>> Reflection;
        public PinDeviceType(Model model) : base(model)
        {
            Reflection = new Dictionary<int, List<Guid>>();
        }
        ~PinDeviceType()
        {
            Dispose(false);
        }
        /// <summary>
        /// The index is cleared only on explicit disposal. The reference is set to null either way
        /// before the base class disposes.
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
        /// <summary>
        /// Matches on Type alone, cast to int like the keys. The first stored Id for that type is
        /// used, or Guid.Empty when the type has no stored row.
        /// </summary>
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is IPinDeviceType)) throw new ArgumentException(nameof(obj));

            IPinDeviceType parObj = (IPinDeviceType)obj;

            return Reflection.ContainsKey((int)parObj.Type) ? Reflection[(int)parObj.Type].FirstOrDefault<Guid>() : Guid.Empty;
        }

        /// <summary>
        /// Replaces both indexes with fresh ones built from Model.PinDeviceType. ReflectionBasic
        /// groups rows by their own Id.
        /// </summary>
        protected override void OnReflect()
        {
            Reflection?.Clear();
            Reflection = new Dictionary<int, List<Guid>>();

            (from e in Model.PinDeviceType
             group e by e.DeviceType_Id)
             .ToList()
             .ForEach(item =>
             {
                 Reflection.Add(item.Key, (from e in item select e.Id).ToList<Guid>());
             });

            ReflectionBasic?.Clear();
            ReflectionBasic = new Dictionary<Guid, List<Torroza.Database.Local.PinDeviceType>>();
            (from e in Model.PinDeviceType
             group e by e.Id)
             .ToList()
             .ForEach(item =>
             {
                 ReflectionBasic.Add(item.Key, item.ToList<Torroza.Database.Local.PinDeviceType>());
             });
        }

        protected override Torroza.Database.Local.PinDeviceType OnFindInDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is IPinDeviceType)) throw new ArgumentException(nameof(obj));

            IPinDeviceType tempObj = (IPinDeviceType)obj;

            return Dictionary.ContainsKey(tempObj) ? Dictionary[tempObj] : null;
        }
        /// <summary>
        /// A source object already in the dictionary returns its entity unchanged. Otherwise a new
        /// entity takes the reflection's Id and the object's type, so only types without a stored
        /// row are inserted later.
        /// </summary>
        protected override Torroza.Database.Local.PinDeviceType OnAddToDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is IPinDeviceType)) throw new ArgumentException(nameof(obj));

            IPinDeviceType tempObj = (IPinDeviceType)obj;
            Torroza.Database.Local.PinDeviceType newElement = FindInDictionary(tempObj);

            if (newElement == null)
            {
                newElement = new Torroza.Database.Local.PinDeviceType()
                {
                    Id = FindInReflection(tempObj),
                    DeviceType_Id = (int)tempObj.Type,
                };

                Dictionary.Add(tempObj, newElement);
            }

            return newElement;
        }
        /// <summary>
        /// More than 1000 pending rows gives batches of total/100 + 1, so 1500 gives 16. Otherwise
        /// the whole total forms one batch, flushed on its last row.
        /// </summary>
        protected override void OnSaveDictionary()
        {
            Model.ProgressObject.PinDeviceTypeTotal = Dictionary != null
                                                            ? Dictionary.Count(e => e.Value.Id == Guid.Empty)
                                                            : 0;
            int iterations = 0;
            int progress = (Model.ProgressObject.PinDeviceTypeTotal > 1000)
                                ? (Model.ProgressObject.PinDeviceTypeTotal / 100) + 1
                                : Model.ProgressObject.PinDeviceTypeTotal;

            if (Model.ProgressObject.PinDeviceTypeTotal > 0)
            {
                System.Data.DataTable tempTable = new System.Data.DataTable();

                tempTable.Columns.Add(new System.Data.DataColumn("Id", typeof(Guid)));
                tempTable.Columns.Add(new System.Data.DataColumn("Pin", typeof(byte[])));
                tempTable.Columns.Add(new System.Data.DataColumn("DeviceType_Id", typeof(int)));

                foreach (var item in
                                    from e in Dictionary
                                    where e.Value.Id == Guid.Empty
                                    select e)
                {
                    // An unset import event ends the save at once without blocking, signals
                    // AllowDisposeEvent and leaves the buffered rows unwritten.
                    if (!Model.AllowImportEvent.WaitOne(0))
                    {
                        Model.AllowDisposeEvent.Set();
                        return;
                    }

                    // Writing the new Id back means a repeated save finds no Guid.Empty entry for
                    // this item.
                    item.Value.Id = Guid.NewGuid();

                    System.Data.DataRow tempRow = tempTable.NewRow();


                    tempRow["Id"] = item.Value.Id;
                    tempRow["Pin"] = item.Value.Pin;
                    tempRow["DeviceType_Id"] = item.Value.DeviceType_Id;

                    tempTable.Rows.Add(tempRow);

                    // Flushes each full batch through its own SqlCeBulkCopy and empties the table
                    // before continuing.
                    if (((++iterations) % progress) == 0)
                    {
                        using (ErikEJ.SqlCe.SqlCeBulkCopy c = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                        {
                            c.DestinationTableName = "PinDeviceType";
                            c.WriteToServer(tempTable);
                        }

                        tempTable.Rows.Clear();
                        Model.ProgressObject.PinDeviceTypeCompleted = iterations;
                        Model.ProgressEvent();
                    }
                }
                // Writes the remainder after the last full batch and reports the final count.
                using (ErikEJ.SqlCe.SqlCeBulkCopy c = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                {
                    c.DestinationTableName = "PinDeviceType";
                    c.WriteToServer(tempTable);
                }

                tempTable.Rows.Clear();
                Model.ProgressObject.PinDeviceTypeCompleted = iterations;
                Model.ProgressEvent();
            }
        }
        /// <summary>
        /// Adds each item and raises a progress event every count/100 + 1 items, so 50 items give a
        /// step of 1 and every item reports.
        /// </summary>
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is Torroza.Models.IModelsCollection<IPinDeviceType>)) throw new ArgumentException(nameof(obj));

            Torroza.Models.IModelsCollection<IPinDeviceType> tempCollection = obj as Torroza.Models.IModelsCollection<IPinDeviceType>;

            if (tempCollection.Any<IPinDeviceType>())
            {
                int iterations = 0;
                int progress = (tempCollection.Count<IPinDeviceType>() / 100) + 1;

                foreach (IPinDeviceType item in tempCollection)
                {
                    AddToDictionary(item);

                    Model.ProgressObject.PinDeviceTypeCompleted++;
                    if (((++iterations) % progress) == 0)
                        Model.ProgressEvent();
                }
            }
        }
    }
}
