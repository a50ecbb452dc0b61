/*
 * Maps imported IMeasurementPoint objects to local MeasurementPoint entities and bulk-inserts the
 * new ones into the MeasurementPoint table. OnReflect indexes the rows already in
 * Model.MeasurementPoint by device type and radio number. OnFindInReflection uses that index to
 * give an incoming point the Id of a matching stored row, or Guid.Empty when there is none.
 * OnCollectionToDictionary feeds each source item through AddToDictionary, which builds one entity
 * per source object after first adding its address node and main measurement point.
 * OnSaveDictionary then takes only the entries still holding Guid.Empty, gives them fresh Ids,
 * swaps navigation objects for foreign-key Ids and writes them in batches with SqlCeBulkCopy,
 * reporting progress as it goes.
 */
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Database.Local.Reflections
{
    public class MeasurementPoint : ReflectionBase<Torroza.Database.Local.MeasurementPoint>
    {
        /// <summary>
        /// Two-level index built by OnReflect: the outer key is DeviceType_Id, the inner key is
        /// RadioNumber, and the value is the Ids of stored rows sharing both. For example, two
        /// stored rows with type 3 and radio number 7 give Reflection[3][7] holding both Ids.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<Guid>>> Reflection;
        public MeasurementPoint(Model model) : base(model)
        {
            Reflection = new Dictionary<int, Dictionary<int, List<Guid>>>();
        }
        /// <summary>
        /// Finalizer path passes false, so the index is only dropped and not cleared.
        /// </summary>
        ~MeasurementPoint()
        {
            Dispose(false);
        }

        /// <summary>
        /// The index is cleared only when called with true. In either case the field is set to null
        /// before the base class disposes its own state, so the index cannot be used afterwards.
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
        /// Looks up the point's Type and RadioNumber, both cast to int to match the keys built in
        /// OnReflect. When several stored rows share the pair, the first Id in the list wins.
        /// Guid.Empty is returned when either key is missing and marks the point as new, so
        /// OnSaveDictionary will insert it.
        /// </summary>
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is IMeasurementPoint)) throw new ArgumentException(nameof(obj));

            IMeasurementPoint tempObj = (IMeasurementPoint)obj;

            if (Reflection.ContainsKey((int)tempObj.Type)
                                && Reflection[(int)tempObj.Type].ContainsKey((int)tempObj.RadioNumber))
            {
                return Reflection[(int)tempObj.Type][(int)tempObj.RadioNumber].FirstOrDefault<Guid>();
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Rebuilds both indexes from the rows currently in Model.MeasurementPoint and replaces any
        /// earlier contents. It has to run before lookups that are meant to match stored rows.
        /// </summary>
        protected override void OnReflect()
        {
            Reflection?.Clear();
            Reflection = new Dictionary<int, Dictionary<int, List<Guid>>>();

            (from e in Model.MeasurementPoint
             group e by e.DeviceType_Id)
             .ToList()
             .ForEach(item =>
             {
                 Dictionary<int, List<Guid>> subDictionary = new Dictionary<int, List<Guid>>();

                 (from e in item
                  group e by e.RadioNumber)
                  .ToList()
                  .ForEach(item2 =>
                  {
                      subDictionary.Add(item2.Key, (from e in item2 select e.Id).ToList<Guid>());
                  });

                 if (subDictionary.Any())
                 {
                     Reflection.Add(item.Key, subDictionary);
                 }
             });

            // ReflectionBasic maps each stored Id to the rows carrying it. Grouping by the primary
            // key normally leaves one row per list.
            ReflectionBasic?.Clear();
            ReflectionBasic = new Dictionary<Guid, List<Torroza.Database.Local.MeasurementPoint>>();
            (from e in Model.MeasurementPoint
             group e by e.Id)
             .ToList()
             .ForEach(item =>
             {
                 ReflectionBasic.Add(item.Key, item.ToList<Torroza.Database.Local.MeasurementPoint>());
             });
        }

        protected override Torroza.Database.Local.MeasurementPoint OnFindInDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is IMeasurementPoint)) throw new ArgumentException(nameof(obj));

            IMeasurementPoint tempObj = (IMeasurementPoint)obj;

            return Dictionary.ContainsKey(tempObj) ? Dictionary[tempObj] : null;
        }
        /// <summary>
        /// Returns the existing entity when this source object was added before, so repeated calls
        /// and shared references yield one entity. Otherwise it adds the address node through the
        /// address node reflection and, recursively, the main measurement point, so both are in
        /// their dictionaries before this entry is stored. A chain of main points is therefore
        /// added from the far end back.
        /// </summary>
        protected override Torroza.Database.Local.MeasurementPoint OnAddToDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is IMeasurementPoint)) throw new ArgumentException(nameof(obj));

            IMeasurementPoint tempObj = (IMeasurementPoint)obj;
            Torroza.Database.Local.MeasurementPoint newElement = FindInDictionary(tempObj);

            if (newElement == null)
            {
                Torroza.Database.Local.AddressNode addressNode = Model.AddressNodeReflection.AddToDictionary(tempObj.AddressNode);

                Torroza.Database.Local.MeasurementPoint mMeasurementPoint = tempObj.MainMeasurementPoint != null 
                                                                    ? AddToDictionary(tempObj.MainMeasurementPoint) 
                                                                    : null;

                // The Id comes from the reflection, so a point matching a stored row reuses that
                // row's Id and is skipped on save. A null Model gives DeviceModel_Id 0 instead of
                // a helper lookup.
                newElement = new Torroza.Database.Local.MeasurementPoint()
                {
                    Id = FindInReflection(tempObj),
                    MeterNumber = tempObj.MeterNumber,
                    AddressNode = addressNode,
                    DeviceType_Id = (int)tempObj.Type,
                    DeviceModel_Id = tempObj.Model == null ? 0 : AT.Models.Devices.Helper.GetTypeModel(tempObj.Type, tempObj.Model),
                    RadioNumber = (int)tempObj.RadioNumber,
                    Location_Id = (int)tempObj.Location,
                    MeasuredValue_Id = (int)tempObj.MeasuredValue,
                    Comment = tempObj.Comments,
                    Name = tempObj.Name,
                    MeasurementPoint2 = mMeasurementPoint,
                    Latitude = tempObj.Latitude,
                    Longitude = tempObj.Longitude,
                    AesKey = tempObj.AesKey,
                };

                Dictionary.Add(tempObj, newElement);
            }

            return newElement;
        }
        /// <summary>
        /// Inserts only entries whose Id is still Guid.Empty. Above 1000 pending rows the batch
        /// size is total/100 + 1, so 2500 gives 26 and about 100 flushes. At 1000 or fewer the
        /// batch size equals the total, so the in-loop flush fires once, on the last row.
        /// </summary>
        protected override void OnSaveDictionary()
        {
            Model.ProgressObject.MeasurementPointTotal = Dictionary != null
                                                            ? Dictionary.Count(e => e.Value.Id == Guid.Empty)
                                                            : 0;

            int iterations = 0;
            int progress = (Model.ProgressObject.MeasurementPointTotal > 1000)
                                ? (Model.ProgressObject.MeasurementPointTotal / 100) + 1
                                : Model.ProgressObject.MeasurementPointTotal;

            // With nothing pending, no table is built and no progress event is raised.
            if (Model.ProgressObject.MeasurementPointTotal > 0)
            {
                // The column names and types set the shape of each batch handed to SqlCeBulkCopy,
                // so changing them changes what reaches the MeasurementPoint table.
                System.Data.DataTable tempTable = new System.Data.DataTable();

                tempTable.Columns.Add(new System.Data.DataColumn("Id", typeof(Guid)));
                tempTable.Columns.Add(new System.Data.DataColumn("Meternumber", typeof(string)));
                tempTable.Columns.Add(new System.Data.DataColumn("AddressNode_Id", typeof(Guid)));
                tempTable.Columns.Add(new System.Data.DataColumn("DeviceType_Id", typeof(int)));
                tempTable.Columns.Add(new System.Data.DataColumn("RadioNumber", typeof(int)));
                tempTable.Columns.Add(new System.Data.DataColumn("Location_Id", typeof(int)));
                tempTable.Columns.Add(new System.Data.DataColumn("MeasuredValue_Id", typeof(int)));
                tempTable.Columns.Add(new System.Data.DataColumn("Name", typeof(string)));
                tempTable.Columns.Add(new System.Data.DataColumn("MainMeter", typeof(bool)));
                tempTable.Columns.Add(new System.Data.DataColumn("Comment", typeof(string)));
                tempTable.Columns.Add(new System.Data.DataColumn("AesKey", typeof(byte[])));
                tempTable.Columns.Add(new System.Data.DataColumn("DeviceModel_Id", typeof(int)));
                tempTable.Columns.Add(new System.Data.DataColumn("MeasurementPoint_Id", typeof(Guid)));
                tempTable.Columns.Add(new System.Data.DataColumn("Latitude", typeof(decimal)));
                tempTable.Columns.Add(new System.Data.DataColumn("Longitude", typeof(decimal)));

                if (Dictionary != null)
                    foreach (var item in 
                                        from e in Dictionary 
                                        where e.Value.Id == Guid.Empty
                                        select e)
                    {
                        // WaitOne(0) returns at once without blocking. An unset import event stops
                        // the save, signals AllowDisposeEvent and returns without writing the rows
                        // buffered since the last flush.
                        if (!Model.AllowImportEvent.WaitOne(0))
                        {
                            Model.AllowDisposeEvent.Set();
                            return;
                        }

                        // The foreign keys are read from the dictionary entries of the address
                        // node and the main point. Whatever Id those entries hold at this moment
                        // becomes AddressNode_Id and MeasurementPoint_Id, so the address nodes
                        // need their Ids assigned before this runs.
                        Torroza.Database.Local.AddressNode addressNode = ((IMeasurementPoint)item.Key)?.AddressNode != null ? Model.AddressNodeReflection.FindInDictionary(((IMeasurementPoint)item.Key).AddressNode) : null;
                        
                        Torroza.Database.Local.MeasurementPoint mMeasurementpoint = ((IMeasurementPoint)item.Key)?.MainMeasurementPoint != null 
                                                                                    ? FindInDictionary(((IMeasurementPoint)item.Key).MainMeasurementPoint) 
                                                                                    : null;

                        int? deviceModel = item.Key is IMeasurementPoint && ((IMeasurementPoint)item.Key).Model != null ?
                                                                                            (int?)AT.Models.Devices.Helper.GetTypeModel(((IMeasurementPoint)item.Key).Type, ((IMeasurementPoint)item.Key).Model) : null;
                        // The fresh Id is written back to the entity, so a later save skips it and
                        // the main-point lookups of other entries see it. The navigation
                        // properties are then cleared and replaced by the plain foreign-key Ids.
                        item.Value.Id = Guid.NewGuid();
                        item.Value.AddressNode = null;
                        item.Value.AddressNode_Id = addressNode == null ? (Guid?)null : addressNode.Id;
                        item.Value.MeasurementPoint2 = null;
                        item.Value.MeasurementPoint_Id = mMeasurementpoint == null ? (Guid?)null : mMeasurementpoint.Id;
                        item.Value.Read.Clear();

                        System.Data.DataRow tempRow = tempTable.NewRow();

                        tempRow["Id"] = item.Value.Id;
                        tempRow["Meternumber"] = item.Value.MeterNumber;
                        tempRow["AddressNode_Id"] = item.Value.AddressNode_Id;
                        tempRow["DeviceType_Id"] = item.Value.DeviceType_Id;
                        tempRow["RadioNumber"] = item.Value.RadioNumber;
                        tempRow["Location_Id"] = item.Value.Location_Id;
                        tempRow["MeasuredValue_Id"] = item.Value.MeasuredValue_Id;
                        tempRow["Name"] = item.Value.Name;
                        tempRow["MainMeter"] = item.Value.MainMeter;
                        // Nulls become DBNull in the nullable columns. Comment gets an empty
                        // string and a missing device model gets 0 instead.
                        tempRow["Comment"] = item.Value.Comments ?? string.Empty;
                        tempRow["AesKey"] =  item.Value.AesKey == null ? (object)System.DBNull.Value : item.Value.AesKey;
                        tempRow["DeviceModel_Id"] = deviceModel == null ? (object)0 : deviceModel;
                        tempRow["MeasurementPoint_Id"] = item.Value.MeasurementPoint_Id == null ? (object)System.DBNull.Value : item.Value.MeasurementPoint_Id;
                        tempRow["Latitude"] = item.Value.Latitude == null ? (object)System.DBNull.Value : item.Value.Latitude;
                        tempRow["Longitude"] = item.Value.Longitude == null ? (object)System.DBNull.Value : item.Value.Longitude;

                        tempTable.Rows.Add(tempRow);

                        // Each full batch is written through a new SqlCeBulkCopy on the model's
                        // data source. The table is then emptied, so memory holds at most one
                        // batch.
                        if (((++iterations) % progress) == 0)
                        {
                            using (ErikEJ.SqlCe.SqlCeBulkCopy c = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                            {
                                c.DestinationTableName = "MeasurementPoint";
                                c.WriteToServer(tempTable);
                            }

                            tempTable.Rows.Clear();
                            Model.ProgressObject.MeasurementPointCompleted = iterations;
                            Model.ProgressEvent();
                        }
                    }
                // Writes the rows left after the last full batch, then reports the final count.
                using (ErikEJ.SqlCe.SqlCeBulkCopy c = new ErikEJ.SqlCe.SqlCeBulkCopy("Data Source = " + Model.Connection.DataSource))
                {
                    c.DestinationTableName = "MeasurementPoint";
                    c.WriteToServer(tempTable);
                }

                tempTable.Rows.Clear();
                Model.ProgressObject.MeasurementPointCompleted = iterations;
                Model.ProgressEvent();
            }
        }
        /// <summary>
        /// Adds every item through AddToDictionary and counts each one in
        /// MeasurementPointCompleted. A progress event fires every count/100 + 1 items, so 250
        /// items raise one on every third item.
        /// </summary>
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!(obj is Torroza.Models.IModelsCollection<IMeasurementPoint>)) throw new ArgumentException(nameof(obj));

            Torroza.Models.IModelsCollection<IMeasurementPoint> tempCollection = obj as Torroza.Models.IModelsCollection<IMeasurementPoint>;

            if (tempCollection.Any<IMeasurementPoint>())
            {
                int iterations = 0;
                int progress = (tempCollection.Count<IMeasurementPoint>() / 100) + 1;

                foreach (IMeasurementPoint item in tempCollection)
                {
                    AddToDictionary(item);

                    Model.ProgressObject.MeasurementPointCompleted++;
                    if (((++iterations) % progress) == 0)
                        Model.ProgressEvent();
                }
            }
        }
    }
}
