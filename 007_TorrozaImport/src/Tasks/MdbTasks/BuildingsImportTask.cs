#region Using Directives

using System;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;

using Torroza.Models.Routes;
using Torroza.Import.Models;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Assets.Languages;

#endregion

namespace Torroza.Import.Tasks.MdbTasks
{
    /// <summary>
    /// Zawiera logikę odpowiadającą za migrację bazy z programu źródłowego.
    /// </summary>
    public class BuildingsImportTask : MdbTaskViewModel
    {
        #region === PROPERTIES ===

        /// <summary>
        /// Skrócona nazwa zadania.
        /// </summary>
        public override string TaskShortName => nameof(BuildingsImportTask);

        #endregion
        #region === CONSTRUCTORS ===

        /// <summary>
        /// Inicjuje nowe wystąpienie klasy <seealso cref="TaskBase"/>.
        /// </summary>
        /// <param name="settings"> Ustawienia pakietu. </param>
        public BuildingsImportTask(Settings settings) : base(settings)
        {
            
        }

        #endregion
        #region === OVERRIDED METHODS ===

        /// <summary>
        /// Pobiera uzupełniony obiekt <see cref="DataTable"/> W najróżniejszy sposób.
        /// </summary>
        /// <returns> Uzupełniony obiekt <see cref="DataTable"/>. </returns>
        protected override DataTable GetFilledDataTable()
        {
            BudynkiTableAdapter adapter = new BudynkiTableAdapter();
            adapter.Connection = Settings.SourceDbConnection;
            DataSets.Inkasent2PcDataSet.BudynkiDataTable table = new DataSets.Inkasent2PcDataSet.BudynkiDataTable();
            adapter.Fill(table);

            return table;
        }

        /// <summary>
        /// Migruje pojedynczy rekord.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="dataRow"> Wiersz deklarujący rekord. </param>
        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            // Buildings must be imported after cooperatives, because the parent is looked up among
            // the nodes already added.
            var row = dataRow as DataSets.Inkasent2PcDataSet.BudynkiRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            AddressNode addressNode = new AddressNode()
            {
                SourceId = row.Id,
                Type = AddressNodeTypes.Building,
                Name = row.Nazwa,
                Comment = row.Uwagi,
                Parent = Settings.Objects.AddressNodes.FirstOrDefault(e => e is AddressNode && (e as AddressNode).SourceId == row.Id_Spółdzielni && (e as AddressNode).Type == AddressNodeTypes.Group),
                Childrens = new Collection<IAddressNode>(),
            };

            // A building without a matching cooperative is still added, but as a node with no
            // parent.
            if (addressNode.Parent != null)
                addressNode.Parent.Childrens.Add(addressNode);

            Settings.Objects.AddressNodes.Add(addressNode);
        }

        #endregion
    }
}
