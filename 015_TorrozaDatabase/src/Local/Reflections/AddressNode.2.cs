/*
 * Matches incoming address nodes against rows of the local AddressNode table and bulk-inserts the
 * ones the table lacks. OnReflect loads the table into a lookup keyed by type, name and parent Id.
 * OnCollectionToDictionary then passes each incoming node to AddToDictionary, which registers
 * parents before children and gives each local entity the Id found by FindInReflection, or
 * Guid.Empty when no row matches. OnSaveDictionary gives the Guid.Empty entries fresh Ids and
 * writes them, parents in an earlier pass than their children, together with parent-child rows. If
 * OnReflect has not run, Reflection stays empty and every node counts as new.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Torroza.Models;
using Torroza.Models.Routes;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using SqlCeBulkCopy = ErikEJ.SqlCe.SqlCeBulkCopy;

namespace Torroza.Database.Local.Reflections
{
	/// <summary>Отражения адресных узлов.</summary>
	public class AddressNode : ReflectionBase<Local.AddressNode>
	{
		/// <summary>Отражения адресных узлов.</summary>
		public Dictionary<int, Dictionary<string, Dictionary<Guid, List<Guid>>>> Reflection;

		/// <summary>Конструктор сущности.</summary>
		/// <param name="model">Модель.</param>
		public AddressNode(Model model) :
			base(model)
		{
			// Starting with an empty lookup means FindInReflection returns Guid.Empty for every
			// node until OnReflect fills it.
			Reflection = new Dictionary<int, Dictionary<string, Dictionary<Guid, List<Guid>>>>();
		}

		/// <summary>Деструктор контекста данных.</summary>
		~AddressNode() { Dispose(false); }

		/// <summary>Высвободить все ресурсы, занятые контекстом данных.</summary>
		public void Dispose() { Dispose(true); }

		/// <summary>Высвобождение неуправляемых и (по желанию) управляемых ресурсов.</summary>
		/// <param name="disposing">По значению TRUE освобождаются неуправляемые и управляемые ресурсы; По значению FALSE освобождаются только неуправляемые ресурсы.</param>
		public void Dispose(bool disposing)
		{
			// The lookup is cleared only on an explicit Dispose; the finalizer path just drops the
			// reference before the base class releases its own resources.
			if (disposing && Reflection != null) Reflection.Clear();
			Reflection = null;
			base.Dispose(disposing);
		}


		#region OnReflect

		/// <summary>Найти адресный узел в отражении.</summary>
		/// <param name="obj">Адресный узел.</param>
		protected override Guid OnFindInReflection(object obj)
		{
			{ if (obj == null) throw new ArgumentNullException("obj"); }
			{ if (!(obj is IAddressNode)) throw new ArgumentException("obj"); }

			// parentId stays Guid.Empty for a root node, which is the same key OnReflect uses for
			// rows with no parent, so root and child nodes are looked up the same way.
			var iAddressnode = (IAddressNode)obj; Guid parentId = Guid.Empty;
			// The parent is resolved first, recursively up the chain; if any ancestor has no row,
			// this node cannot have one either, and the search stops with Guid.Empty.
			if (iAddressnode.Parent != null && (parentId = FindInReflection(iAddressnode.Parent)) == Guid.Empty) return Guid.Empty;

			{ if (iAddressnode == null) throw new ArgumentNullException("iAddressnode"); }
			// The lookup goes by type, then name, then parent Id, and a missing key at any level
			// gives Guid.Empty. When several rows share all three keys, the first stored Id is
			// returned. A null Name makes the string-keyed ContainsKey throw
			// ArgumentNullException.
			if (Reflection.ContainsKey((int)iAddressnode.Type))
				if (Reflection[(int)iAddressnode.Type].ContainsKey(iAddressnode.Name))
					if (Reflection[(int)iAddressnode.Type][iAddressnode.Name].ContainsKey(parentId)) 
						return Reflection[(int)iAddressnode.Type][iAddressnode.Name][parentId].FirstOrDefault();
					
			return Guid.Empty;
		}


		/// <summary>Создать отражение адресных узлов.</summary>
		protected override void OnReflect()
		{
			/// Создание объекта отражени
			if (Reflection != null) Reflection.Clear();
			// Builds the three-level lookup from every AddressNode row by grouping on type, then
			// name, then parent Id, with a null parent Id stored under Guid.Empty to match
			// OnFindInReflection.
			Reflection = new Dictionary<int, Dictionary<string, Dictionary<Guid, List<Guid>>>>();
			/// Получаем группированные объекты Адресных узлов по справочнику типов: Страна, Регион, Населенный пункт, и.т.д.
			this.Model.AddressNode.GroupBy(e => e.AddressNodeType_Id).ToList().ForEach(
				item =>
				{
					/// Создаем объект под-отражения
					var subDictionary = new Dictionary<string, Dictionary<Guid, List<Guid>>>();
					/// Получаем группированные объекты Адресных узлов по именам
					item.GroupBy(e => e.Name).ToList().ForEach(
						item2 =>
						{
							/// Создаем объект под-под-отражения
							var subDictionary2 = new Dictionary<Guid, List<Guid>>();
							/// Получаем группированные объекты Адресных узлов у которых одинаковый род. узел
							item2.GroupBy(e => e.AddressNode_Id).ToList().ForEach(
								item3 =>
								{
									/// В под-под-отражение добавляем объекты Адресных узлов
									subDictionary2.Add(item3.Key ?? Guid.Empty, item3.Select(e => e.Id).ToList());
								});
							/// Проверка, есть ли в под-под-отражении ссылки на объекты Адресных узлов
							if (subDictionary2.Any()) subDictionary.Add(item2.Key, subDictionary2);
						});
					/// Проверка, есть ли в под-отражении ссылки на объекты Адресных узлов
					if (subDictionary.Any()) Reflection.Add(item.Key, subDictionary);
				});
			// ReflectionBasic is rebuilt from the same rows, grouped by Id.
			if (ReflectionBasic != null) ReflectionBasic.Clear();
			ReflectionBasic = new Dictionary<Guid, List<Local.AddressNode>>();
			this.Model.AddressNode.GroupBy(e => e.Id).ToList().ForEach(item => ReflectionBasic.Add(item.Key, item.ToList()));
		}
		#endregion


		#region OnDictionary

		/// <summary>Найти в словаре.</summary>
		/// <param name="obj">Объект.</param>
		protected override Local.AddressNode OnFindInDictionary(object obj)
		{
			{ if (obj == null) throw new ArgumentNullException("obj"); }
			{ if (!(obj is IAddressNode)) throw new ArgumentNullException("obj"); }

			// Returns null rather than throwing for a node that is not yet registered;
			// OnAddToDictionary relies on this to decide whether to create an entity.
			var iAddressnode = (IAddressNode)obj;
			if (!Dictionary.ContainsKey(iAddressnode)) return null;
			return Dictionary[iAddressnode];
		}

		/// <summary>Добавить в словарь.</summary>
		/// <param name="obj">Объект.</param>
		protected override Local.AddressNode OnAddToDictionary(object obj)
		{
			{ if (obj == null) throw new ArgumentNullException("obj"); }
			{ if (!(obj is IAddressNode)) throw new ArgumentNullException("obj"); }

			var iAddressnode = (IAddressNode)obj; Local.AddressNode parent = null;
			// Registering the parent first means every node in Dictionary has its parent in
			// Dictionary too. OnSaveDictionary depends on this when it indexes Dictionary by a
			// node's parent.
			if (iAddressnode.Parent != null) parent = AddToDictionary(iAddressnode.Parent);
			var result = FindInDictionary(iAddressnode);
			// A node that is already registered is returned unchanged, so duplicates in the input
			// yield a single entity.
			if (result == null)
			{
				// Id holds the matching row's Id, or Guid.Empty for a node the table lacks;
				// OnSaveDictionary selects the rows to insert by that Guid.Empty mark.
				result = new Local.AddressNode()
				{
					Id = FindInReflection(iAddressnode),
					AddressNode2 = parent,
					AddressNodeType_Id = (int)iAddressnode.Type,
					Name = iAddressnode.Name,
					Owner = iAddressnode.Owner,
					Comment = iAddressnode.Comment,
				};
				Dictionary.Add(iAddressnode, result);
			} return result;
		}


		/// <summary>Сохранить в словарь.</summary>
		protected override void OnSaveDictionary()
		{
			// Only new nodes count toward the total. Progress reports and flushes come about every
			// hundredth of it: 250 new nodes give 250/100+1 = 3, so a flush every third row, and
			// fewer than 100 nodes give 1, so a flush after every row.
			this.Model.ProgressObject.AddressNodeTotal = Dictionary != null ?
				Dictionary.Count(e => e.Value.Id == Guid.Empty) : 0;
			var progress = 0;
			var interval = this.Model.ProgressObject.AddressNodeTotal/100 + 1;
			if (this.Model.ProgressObject.AddressNodeTotal > 0)
			{
				var dtNode = new DataTable();
				dtNode.Columns.Add(new DataColumn("Id", typeof(Guid)));
				dtNode.Columns.Add(new DataColumn("AddressNode_Id", typeof(Guid)));
				dtNode.Columns.Add(new DataColumn("AddressNodeType_Id", typeof(int)));
				dtNode.Columns.Add(new DataColumn("Name", typeof(string)));
				dtNode.Columns.Add(new DataColumn("Owner", typeof(string)));
				dtNode.Columns.Add(new DataColumn("Comment", typeof(string)));
				var dtRelations = new DataTable();
				dtRelations.Columns.Add(new DataColumn("AddressNode_Id", typeof(Guid)));
				dtRelations.Columns.Add(new DataColumn("AddressNode_Child_Id", typeof(Guid)));
				// Each pass takes the new nodes whose parent is absent or already has an Id, so
				// one pass inserts one more level of the tree: first roots and children of
				// existing rows, then their children. The loop ends when a pass finds nothing.
				while (true)
				{
					/// Обновляем Id адресных узлов
					var newParents = Dictionary
						.Where(e =>
							e.Value.Id == Guid.Empty &&
							(((IAddressNode)e.Key).Parent == null ||
							Dictionary[((IAddressNode)e.Key).Parent].Id != Guid.Empty)).ToList();
					if (!newParents.Any()) break;
					// Inside the loop, a reset AllowImportEvent stops the save at once:
					// AllowDisposeEvent is set, and any rows still buffered in dtNode and
					// dtRelations are not written.
					foreach (var item in newParents)
					{
						/// Остановка метода при отмене операции пользователем
						if (!this.Model.AllowImportEvent.WaitOne(0)) 
						{ this.Model.AllowDisposeEvent.Set(); return; }

						var iAddressnode_Parent = item.Key != null && ((IAddressNode)item.Key).Parent != null ?
							FindInDictionary(((IAddressNode)item.Key).Parent) : null;
						// Navigation links are cleared. The parent is carried instead by
						// AddressNode_Id, copied from the parent's Id, which an earlier pass or
						// the reflection has already set.
						item.Value.AddressNode1.Clear(); item.Value.AddressNode2 = null;
						item.Value.AddressNodeRoute.Clear();
						item.Value.MeasurementPoint.Clear();
						/// Заполняем Id в адрессном узле
						item.Value.Id = Guid.NewGuid();
						item.Value.AddressNode_Id = iAddressnode_Parent == null ? (Guid?)null : iAddressnode_Parent.Id;
						/// Вставляем адресный узел в таблицу
						var rowNode = dtNode.NewRow();
						rowNode["Id"] = item.Value.Id;
						// A null parent Id or a null string becomes DBNull so that the bulk copy
						// writes SQL NULL.
						rowNode["AddressNode_Id"] = item.Value.AddressNode_Id.HasValue ? (object)item.Value.AddressNode_Id : DBNull.Value;
						rowNode["AddressNodeType_Id"] = item.Value.AddressNodeType_Id;
						rowNode["Name"] = item.Value.Name ?? (object)DBNull.Value;
						rowNode["Owner"] = item.Value.Owner ?? (object)DBNull.Value;
						rowNode["Comment"] = item.Value.Comment ?? (object)DBNull.Value;
						dtNode.Rows.Add(rowNode);
						/// Если есть родительский Адрессный узел
						if (item.Value.AddressNode_Id != null)
						{
							/// Вставляем связи в таблицу
							var row = dtRelations.NewRow();
							// Each node with a parent also gets an AddressNodeChildren row pairing
							// the parent Id with the child Id.
							row["AddressNode_Id"] = item.Value.AddressNode_Id;
							row["AddressNode_Child_Id"] = item.Value.Id;
							dtRelations.Rows.Add(row);
						}
						// On every interval-th row, the buffered nodes are written before their
						// relations, and both tables are emptied so no row is written twice. A
						// failure is logged with the class and method name and then rethrown.
						if ((++progress)%interval == 0)
						{
							/// Сохраняем Адрессные узлы
							try
							{
								using (var bulkCopy = new SqlCeBulkCopy(
									string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
								{
									bulkCopy.DestinationTableName = "AddressNode";
									bulkCopy.WriteToServer(dtNode);
								}
								dtNode.Rows.Clear();
								/// Сохраняем связи у Адрессных узлов
								if (dtRelations.Rows != null && dtRelations.Rows.Count > 0)
								{
									using (var bulkCopy = new SqlCeBulkCopy(
										string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
									{
										bulkCopy.DestinationTableName = "AddressNodeChildren";
										bulkCopy.WriteToServer(dtRelations);
									}
									dtRelations.Rows.Clear();
								}
								this.Model.ProgressObject.AddressNodeCompleted = progress;
								this.Model.ProgressEvent();
							}
							catch (Exception exception)
							{
								Assets.Logs.Log.Current.Write(string.Format("{0}; {1}",
									GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exception);
								throw;
							}
						}
					}
					/// Сохраняем Аддресные узлы
					using (var bulkCopy = new SqlCeBulkCopy(
						string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
					{
						// Rows left over at the end of a pass are flushed here, so each level
						// reaches the table before the next pass buffers its children.
						bulkCopy.DestinationTableName = "AddressNode";
						bulkCopy.WriteToServer(dtNode);
					}
					dtNode.Rows.Clear();
					/// Сохраняем связи у Адрессных узлов
					if (dtRelations.Rows != null && dtRelations.Rows.Count > 0)
					{
						using (var bulkCopy = new SqlCeBulkCopy(
							string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
						{
							bulkCopy.DestinationTableName = "AddressNodeChildren";
							bulkCopy.WriteToServer(dtRelations);
						}
						dtRelations.Rows.Clear();
					}
					// The completed count is the number of rows processed so far across all
					// passes.
					this.Model.ProgressObject.AddressNodeCompleted = progress;
					this.Model.ProgressEvent();
				}
			}
		}
		#endregion


		#region OnCollectionToDictionary

		/// <summary>Коллекцию в словарь.</summary>
		/// <param name="obj">Коллекция.</param>
		protected override void OnCollectionToDictionary(object obj)
		{
			{ if (obj == null) throw new ArgumentNullException("obj"); }
			{ if (!(obj is IModelsCollection<IAddressNode>)) throw new ArgumentException("obj"); }

			// The type check above means the cast gives a non-null collection.
			var iAddressnodes = (obj as IModelsCollection<IAddressNode>);
			if (iAddressnodes.Any())
			{
				var progress = 0;
				// ProgressEvent fires on every interval-th node, so 1000 nodes give 1000/100+1 =
				// 11. AddressNodeCompleted counts every node, including ones an earlier
				// AddToDictionary call had already registered.
				var interval = iAddressnodes.Count() / 100 + 1;
				foreach (var item in iAddressnodes)
				{
					AddToDictionary(item);
					this.Model.ProgressObject.AddressNodeCompleted++;
					/// Вывод сообщения о процессе обработки
					if ((++progress)%interval == 0) this.Model.ProgressEvent();
				}
			}
		}
		#endregion
	}
}
