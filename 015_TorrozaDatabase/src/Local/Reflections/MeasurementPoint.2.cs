/*
 * Matches incoming measurement points against rows already stored in the local database and
 * bulk-inserts the ones that are new. Stored rows are indexed by device type and radio number, so
 * an incoming point that shares both values with a stored row reuses that row's Id.
 * OnAddToDictionary builds an entity per source point and, through other reflections and itself,
 * also queues its address node and any main measurement point. OnSaveDictionary gives every entity
 * still at Guid.Empty a new Id, turns its references into foreign-key values and writes batches
 * with SqlCeBulkCopy. Address nodes must be saved before this runs for their keys to be filled in.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Torroza.Models.Routes;
using AT.Models.Devices;

namespace Torroza.Database.Local.Reflections
{
    public class MeasurementPoint : ReflectionBase<Database.Local.MeasurementPoint>
    {
        /// <summary>
        /// Index of stored rows: DeviceType_Id, then RadioNumber, then the Ids of every row sharing
        /// that pair; other fields such as the meter number play no part in matching.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<Guid>>> Reflection;

        public MeasurementPoint(Local.Model model)
            : base(model)
        {
            Reflection = new Dictionary<int, Dictionary<int, List<Guid>>>();
        }

        ~MeasurementPoint()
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
        /// Type and RadioNumber are cast to int to match the stored integer keys; with several rows
        /// for a pair the first listed Id is returned, and a pair with no stored row gives
        /// Guid.Empty, marking the entity as new.
        /// </summary>
        protected override Guid OnFindInReflection(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is IMeasurementPoint))
                throw new ArgumentException("obj");

            var item = (IMeasurementPoint)obj;
            if (Reflection.ContainsKey((int)item.Type) && Reflection[(int)item.Type].ContainsKey((int)item.RadioNumber))
                return Reflection[(int)item.Type][(int)item.RadioNumber].FirstOrDefault();

            return Guid.Empty;
        }

        /// <summary>
        /// Rebuilds both indexes from the current Model.MeasurementPoint rows, first grouping by
        /// device type, then by radio number inside each type.
        /// </summary>
        protected override void OnReflect()
        {
            if (Reflection != null)
                Reflection.Clear();

            Reflection = new Dictionary<int, Dictionary<int, List<Guid>>>();

            Model.MeasurementPoint.GroupBy(e => e.DeviceType_Id).ToList().ForEach((item) =>
            {
                var subDictionary = new Dictionary<int, List<Guid>>();
                item.GroupBy(e => e.RadioNumber).ToList().ForEach((item2) =>
                {
                    subDictionary.Add(item2.Key, item2.Select(e => e.Id).ToList());
                });

                if (subDictionary.Any())
                    Reflection.Add(item.Key, subDictionary);
            });

            if (ReflectionBasic != null)
                ReflectionBasic.Clear();

            // Flat index by row Id, keyed the same way as the other reflections so the base class
            // can look entities up by their Id.
            ReflectionBasic = new Dictionary<Guid, List<Database.Local.MeasurementPoint>>();
            Model.MeasurementPoint.GroupBy(e => e.Id).ToList().ForEach((item) =>
            {
                ReflectionBasic.Add(item.Key, item.ToList());
            });
        }

        protected override Database.Local.MeasurementPoint OnFindInDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is IMeasurementPoint))
                throw new ArgumentException("obj");

            var item = (IMeasurementPoint)obj;
            return Dictionary.ContainsKey(item) ? Dictionary[item] : null;
        }

        /// <summary>
        /// Returns the cached entity on repeat calls. A main measurement point is added recursively
        /// through AddToDictionary before this entity, so it is in the dictionary by the time this
        /// point is stored. The address node is added to its own reflection as a side effect.
        /// </summary>
        protected override Database.Local.MeasurementPoint OnAddToDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is IMeasurementPoint))
                throw new ArgumentException("obj");

            var item = (IMeasurementPoint)obj;
            var return_value = FindInDictionary(item);
            if (return_value == null)
            {
                var id = FindInReflection(item);
                var an = Model.AddressNodeReflection.AddToDictionary(item.AddressNode);
                var mp = item.MainMeasurementPoint != null ?
                    AddToDictionary(item.MainMeasurementPoint) :
                    null;

                return_value = new Database.Local.MeasurementPoint()
                {
                    Id = id,
                    MeterNumber = item.MeterNumber,
                    AddressNode = an,
                    DeviceType_Id = (int)item.Type,
                    RadioNumber = (int)item.RadioNumber,
                    Location_Id = (int)item.Location,
                    MeasuredValue_Id = (int)item.MeasuredValue,
                    Comment = item.Comments,
                    Name = item.Name,
                    AesKey = item.AesKey,
                    DeviceModel_Id = Helper.GetTypeModel(item.Type, item.Model),
                    MeasurementPoint2 = mp,
                };

                Dictionary.Add(item, return_value);
            }

            return return_value;
        }

        /// <summary>
        /// Only entities with Id Guid.Empty, meaning no stored row matched their type and radio
        /// number, are inserted; matched ones are left as they are.
        /// </summary>
        protected override void OnSaveDictionary()
        {
            Model.ProgressObject.MeasurementPointTotal = Dictionary != null ? Dictionary.Count(e => e.Value.Id == Guid.Empty) : 0;
            int completed_count = 0;
            // Up to 1000 rows point equals the total, so the loop flushes once on the last row;
            // for 1500 rows point is 16, giving a flush every sixteenth row. A total of zero
            // yields a point of zero, but the block below is then skipped, so no modulo by zero
            // happens.
            int point = Model.ProgressObject.MeasurementPointTotal > 1000 ? (Model.ProgressObject.MeasurementPointTotal / 100) + 1 : Model.ProgressObject.MeasurementPointTotal;
            if (Model.ProgressObject.MeasurementPointTotal > 0)
            {
                var dt = new System.Data.DataTable();
                dt.Columns.Add(new System.Data.DataColumn("Id", typeof(Guid)));
                dt.Columns.Add(new System.Data.DataColumn("Meternumber", typeof(string)));
                dt.Columns.Add(new System.Data.DataColumn("AddressNode_Id", typeof(Guid)));
                dt.Columns.Add(new System.Data.DataColumn("DeviceType_Id", typeof(int)));
                dt.Columns.Add(new System.Data.DataColumn("RadioNumber", typeof(int)));
                dt.Columns.Add(new System.Data.DataColumn("Location_Id", typeof(int)));
                dt.Columns.Add(new System.Data.DataColumn("MeasuredValue_Id", typeof(int)));
                dt.Columns.Add(new System.Data.DataColumn("Name", typeof(string)));
                dt.Columns.Add(new System.Data.DataColumn("MainMeter", typeof(bool)));
                dt.Columns.Add(new System.Data.DataColumn("Comment", typeof(string)));
                dt.Columns.Add(new System.Data.DataColumn("AesKey", typeof(byte[])));
                dt.Columns.Add(new System.Data.DataColumn("DeviceModel_Id", typeof(int)));
                dt.Columns.Add(new System.Data.DataColumn("MeasurementPoint_Id", typeof(Guid)));

                if (Dictionary != null)
                {
                    foreach (var item in Dictionary.Where(e => e.Value.Id == Guid.Empty))
                    {
                        // Non-blocking check; when import is no longer allowed the loop signals
                        // that disposal may proceed and returns, and rows buffered since the last
                        // flush are not written.
                        if (!Model.AllowImportEvent.WaitOne(0))
                        {
                            Model.AllowDisposeEvent.Set();
                            return;
                        }

                        var an = item.Key != null && ((IMeasurementPoint)item.Key).AddressNode != null ? Model.AddressNodeReflection.FindInDictionary(((IMeasurementPoint)item.Key).AddressNode) : null;
                        // The main point is found in this same dictionary; its Id is non-empty
                        // only if it came from the stored table or was already given a new Id
                        // earlier in this loop, since dictionary order decides which entry is
                        // processed first.
                        var mp = item.Key != null && ((IMeasurementPoint)item.Key).MainMeasurementPoint != null ? FindInDictionary(((IMeasurementPoint)item.Key).MainMeasurementPoint) : null;
                        int? dt_model = null;
                        // The device model is recomputed from the source point and left null when
                        // the source has no model, which becomes DBNull in the row.
                        if (item.Key is IMeasurementPoint && ((IMeasurementPoint)item.Key).Model != null)
                        {
                            dt_model = (int)Helper.GetTypeModel(((IMeasurementPoint)item.Key).Type, ((IMeasurementPoint)item.Key).Model);
                        }

                        // Each navigation reference is replaced by a nullable key taken from the
                        // related entity, and the entity's Read collection is emptied before its
                        // row is buffered.
                        item.Value.Id = Guid.NewGuid();
                        item.Value.AddressNode = null;
                        item.Value.AddressNode_Id = an != null ? an.Id : (Guid?)null;
                        item.Value.MeasurementPoint2 = null;
                        item.Value.MeasurementPoint_Id = mp != null ? mp.Id : (Guid?)null;
                        item.Value.Read.Clear();

                        var dr = dt.NewRow();
                        dr["Id"] = item.Value.Id;
                        dr["Meternumber"] = item.Value.MeterNumber;
                        dr["AddressNode_Id"] = item.Value.AddressNode_Id;
                        dr["DeviceType_Id"] = item.Value.DeviceType_Id;
                        dr["RadioNumber"] = item.Value.RadioNumber;
                        dr["Location_Id"] = item.Value.Location_Id;
                        dr["MeasuredValue_Id"] = item.Value.MeasuredValue_Id;
                        dr["Name"] = item.Value.Name;
                        dr["MainMeter"] = item.Value.MainMeter;
                        dr["Comment"] = item.Value.Comments;
                        // Null values are written as DBNull.Value so the nullable columns get
                        // database nulls.
                        dr["AesKey"] = item.Value.AesKey != null ? (object)item.Value.AesKey : System.DBNull.Value;
                        dr["DeviceModel_Id"] = dt_model != null ? (object)dt_model : System.DBNull.Value;
                        dr["MeasurementPoint_Id"] = item.Value.MeasurementPoint_Id != null ? (object)item.Value.MeasurementPoint_Id : System.DBNull.Value;
                        dt.Rows.Add(dr);
                        if ((++completed_count % point) == 0)
                        {
                            using (var bc = new ErikEJ.SqlCe.SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
                            {
                                bc.DestinationTableName = "MeasurementPoint";
                                bc.WriteToServer(dt);
                            }
                            dt.Rows.Clear();
                            Model.ProgressObject.MeasurementPointCompleted = completed_count;
                            Model.ProgressEvent();
                        }
                    }
                }

                // Writes the remainder after the last full batch; when the count was an exact
                // multiple of point, including every total up to 1000, this sends an empty table.
                using (var bc = new ErikEJ.SqlCe.SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
                {
                    bc.DestinationTableName = "MeasurementPoint";
                    bc.WriteToServer(dt);
                }

                dt.Rows.Clear();
                Model.ProgressObject.MeasurementPointCompleted = completed_count;
                Model.ProgressEvent();
            }
        }

        /// <summary>
        /// Feeds every item through AddToDictionary and advances the shared completed counter by
        /// one per item, raising a progress event every point items, where point is about one
        /// percent of the collection plus one.
        /// </summary>
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is Models.IModelsCollection<IMeasurementPoint>))
                throw new ArgumentException("obj");

            var collection = obj as Models.IModelsCollection<IMeasurementPoint>;
            if (collection.Any())
            {
                int completed_count = 0;
                int point = (collection.Count() / 100) + 1;
                foreach (var item in collection)
                {
                    AddToDictionary(item);
                    Model.ProgressObject.MeasurementPointCompleted++;
                    if ((++completed_count % point) == 0)
                        Model.ProgressEvent();
                }
            }
        }
    }
}
