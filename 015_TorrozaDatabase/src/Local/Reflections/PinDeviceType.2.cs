/*
 * Maps in-memory pin device type items to rows of the local PinDeviceType table, then bulk-inserts
 * the rows that are new. OnReflect loads the stored rows from Model into two lookups: one from
 * device type number to row ids, and one from row id to rows. OnCollectionToDictionary passes each
 * item through the base AddToDictionary. OnAddToDictionary reuses a cached row for that item or
 * creates one whose Id comes from the reflection lookup, which is Guid.Empty when nothing is
 * stored. OnSaveDictionary later gives Guids to rows still holding Guid.Empty and writes them in
 * batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ErikEJ.SqlCe;
using Torroza.Models;
using Torroza.Models.Components;
using Torroza.Models.Routes;

namespace Torroza.Database.Local.Reflections
{
	public class PinDeviceType : ReflectionBase<Local.PinDeviceType>
	{
		/// <summary>
		/// The key is the device type number cast to int, and each list holds the ids of stored
		/// rows with that DeviceType_Id.
		/// </summary>
		public Dictionary<int, List<Guid>> Reflection;
		public PinDeviceType(Model model)
			: base(model)
		{
			Reflection = new Dictionary<int, List<Guid>>();
		}

		~PinDeviceType()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only the disposing path clears the lookup; the finalizer path just drops the reference
		/// before the base cleanup.
		/// </summary>
		public new void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (Reflection != null)
				{
					Reflection.Clear();
				}
			}

			Reflection = null;

			base.Dispose(disposing);
		}

		protected override Guid OnFindInReflection(object obj)
		{
			if (obj == null) { throw new ArgumentNullException("obj"); }
			if (!(obj is IPinDeviceType)) { throw new ArgumentException("obj"); }

			IPinDeviceType item = (IPinDeviceType)obj;

			// Matching uses Type alone, so only the first stored id for that type is returned.
			if (Reflection.ContainsKey(((int)item.Type)))
			{
				return Reflection[((int)item.Type)].FirstOrDefault();
			}

			return Guid.Empty;
		}

		protected override void OnReflect()
		{
			if (Reflection != null) { Reflection.Clear(); }
			// Rebuilt from scratch, so a repeated OnReflect does not hit duplicate-key errors from
			// Add.
			Reflection = new Dictionary<int, List<Guid>>();

			Model.PinDeviceType.GroupBy(e => e.DeviceType_Id).ToList().ForEach(item =>
			{
				Reflection.Add(item.Key,
					item.Select(e => e.Id).ToList());
			});

			if (ReflectionBasic != null) { ReflectionBasic.Clear(); }
			ReflectionBasic = new Dictionary<Guid, List<Local.PinDeviceType>>();

			Model.PinDeviceType.GroupBy(e => e.Id).ToList().ForEach(item =>
			{
				ReflectionBasic.Add(item.Key, item.ToList());
			});
		}

		protected override Local.PinDeviceType OnFindInDictionary(object obj)
		{
			if (obj == null) { throw new ArgumentNullException("obj"); }
			if (!(obj is IPinDeviceType)) { throw new ArgumentException("obj"); }

			IPinDeviceType item = (IPinDeviceType)obj;

			// Keys are the item objects themselves, so equality of IPinDeviceType decides reuse.
			if (!Dictionary.ContainsKey(item)) { return null; }

			return Dictionary[item];
		}

		protected override Local.PinDeviceType OnAddToDictionary(object obj)
		{
			if (obj == null) { throw new ArgumentNullException("obj"); }
			if (!(obj is IPinDeviceType)) { throw new ArgumentException("obj"); }

			IPinDeviceType item = (IPinDeviceType)obj;

			Local.PinDeviceType itemNew = FindInDictionary(item);

			if (itemNew == null)
			{
				// A Guid.Empty Id marks a row not yet in the database, which OnSaveDictionary will
				// insert.
				itemNew = new Local.PinDeviceType() { Id = FindInReflection(item), DeviceType_Id = (int)item.Type };
				Dictionary.Add(item, itemNew);
			}

			return itemNew;
		}

		protected override void OnSaveDictionary()
		{
			Model.ProgressObject.PinDeviceTypeTotal = Dictionary != null ? Dictionary.Count(e => e.Value.Id == Guid.Empty) : 0;
			int count = 0;
			// With 2500 new rows, mod is 2500/100+1 = 26 and a batch is flushed every 26 rows.
			// With 500 rows, mod is 500, so there is at most one flush inside the loop.
			int mod = Model.ProgressObject.PinDeviceTypeTotal > 1000 ? Model.ProgressObject.PinDeviceTypeTotal / 100 + 1 : Model.ProgressObject.PinDeviceTypeTotal;
			if (Model.ProgressObject.PinDeviceTypeTotal > 0)
			{
				DataTable result = new DataTable();

				result.Columns.Add(new DataColumn("Id", typeof(Guid)));
				result.Columns.Add(new DataColumn("Pin", typeof(byte[])));
				result.Columns.Add(new DataColumn("DeviceType_Id", typeof(Int32)));

				foreach (KeyValuePair<object, Local.PinDeviceType> pair in Dictionary.Where(e => e.Value.Id == Guid.Empty))
				{
					// WaitOne(0) polls without blocking. If import is not allowed, the method
					// signals AllowDisposeEvent and returns before the final write, so rows in the
					// current batch stay unwritten.
					if (!Model.AllowImportEvent.WaitOne(0))
					{
						Model.AllowDisposeEvent.Set();
						return;
					}

					pair.Value.Id = Guid.NewGuid();

					DataRow row = result.NewRow();

					row["Id"] = pair.Value.Id;
					row["Pin"] = pair.Value.Pin;
					row["DeviceType_Id"] = pair.Value.DeviceType_Id;

					result.Rows.Add(row);

					if (++count % mod == 0)
					{
						using (SqlCeBulkCopy bulkInsert = new SqlCeBulkCopy(String.Format("Data Source = {0}", Model.Connection.DataSource)))
						{
							bulkInsert.DestinationTableName = @"PinDeviceType";
							bulkInsert.WriteToServer(result);
						}
						result.Rows.Clear();
						Model.ProgressObject.MeasurementPointCompleted = count;
						Model.ProgressEvent();
					}
				}

				// Writes whatever is left over after the last full batch.
				using (SqlCeBulkCopy bulkInsert = new SqlCeBulkCopy(String.Format("Data Source = {0}", Model.Connection.DataSource)))
				{
					bulkInsert.DestinationTableName = @"PinDeviceType";
					bulkInsert.WriteToServer(result);
				}
				result.Rows.Clear();
				Model.ProgressObject.MeasurementPointCompleted = count;
				Model.ProgressEvent();
			}
		}

		protected override void OnCollectionToDictionary(object obj)
		{
			if (obj == null) { throw new ArgumentNullException("obj"); }
			if (!(obj is IModelsCollection<IPinDeviceType>)) { throw new ArgumentException("obj"); }

			IModelsCollection<IPinDeviceType> collection = obj as IModelsCollection<IPinDeviceType>;

			if (collection.Any())
			{
				int count = 0;
				// Progress is reported about a hundred times; for example, 250 items gives a mod
				// of 3.
				int mod = collection.Count() / 100 + 1;
				foreach (IPinDeviceType item in collection)
				{
					AddToDictionary(item);
					Model.ProgressObject.PinDeviceTypeCompleted++;
					if (++count % mod == 0)
					{
						Model.ProgressEvent();
					}
				}
			}
		}
	}
}
