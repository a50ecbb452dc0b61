#region Using Directives

using System;
using System.Data;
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
    public class CooperativesImportTask : MdbTaskViewModel
    {
        #region === PROPERTIES ===

        /// <summary>
        /// Skrócona nazwa zadania.
        /// </summary>
        public override string TaskShortName => nameof(CooperativesImportTask);

        #endregion
        #region === CONSTRUCTORS ===

        /// <summary>
        /// Inicjuje nowe wystąpienie klasy <seealso cref="TaskBase"/>.
        /// </summary>
        /// <param name="settings"> Ustawienia pakietu. </param>
        public CooperativesImportTask(Settings settings) : base(settings)
        {
            
        }

        #endregion
        #region === OVERRIDED METHODS ===

        /// <summary>
        /// Migruje pojedynczy rekord.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="dataRow"> Wiersz deklarujący rekord. </param>
        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            var row = dataRow as DataSets.Inkasent2PcDataSet.SpółdzielnieRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            // Cooperatives are top-level nodes. Childrens is created empty here so that later
            // building imports can append to it.
            AddressNode addressNode = new AddressNode()
            {
                SourceId = row.Id,
                Type = AddressNodeTypes.Group,
                Name = row.Nazwa,
                Childrens = new Collection<IAddressNode>(),
            };

            Settings.Objects.AddressNodes.Add(addressNode);
        }

        /// <summary>
        /// Pobiera uzupełniony obiekt <see cref="DataTable"/> W najróżniejszy sposób.
        /// </summary>
        /// <returns> Uzupełniony obiekt <see cref="DataTable"/>. </returns>
        protected override DataTable GetFilledDataTable()
        {
            SpółdzielnieTableAdapter adapter = new SpółdzielnieTableAdapter();
            adapter.Connection = Settings.SourceDbConnection;
            DataSets.Inkasent2PcDataSet.SpółdzielnieDataTable table = new DataSets.Inkasent2PcDataSet.SpółdzielnieDataTable();
            adapter.Fill(table);

            return table;
        }

        #endregion
    }
}
