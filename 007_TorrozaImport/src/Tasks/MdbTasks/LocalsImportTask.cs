/*
 * Creates a local address node for each row of the Lokale table and hangs it under an already
 * imported staircase or building node in Settings.Objects.AddressNodes. Parents are looked up by
 * SourceId and node type, so a staircase or building not yet in that list leaves the local without
 * a parent.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Import.DataSets;
using Torroza.Import.Models;
using Torroza.Models.Routes;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class LocalsImportTask : MdbTaskViewModel
    {
        //====================================================================================================

        public LocalsImportTask(Settings settings) : base(settings)
        { }

        //====================================================================================================

        public override string TaskShortName
        {
            get { return "LocalsImportTask"; }
        }

        //====================================================================================================

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            Inkasent2PcDataSet.LokaleRow row = dataRow as Inkasent2PcDataSet.LokaleRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            // A staircase id takes precedence. When Id_Klatki is set, the building id is never
            // consulted, even if no staircase matches, and the parent stays null.
            IAddressNode parent = null;
            if (!row.IsId_KlatkiNull())
                parent = Settings.Objects.AddressNodes.FirstOrDefault(e =>
                    e is AddressNode && (e as AddressNode).SourceId == row.Id_Klatki &&
                    (e as AddressNode).Type == AddressNodeTypes.Staircase);

            else if (!row.IsId_BudynkuNull())
                parent = Settings.Objects.AddressNodes.FirstOrDefault(e => e is AddressNode && (e as AddressNode).SourceId == row.Id_Budynku &&
                    (e as AddressNode).Type == AddressNodeTypes.Building);

            // The node is added to the shared list whether or not a parent was found; only locals
            // carry an Owner here.
            AddressNode addressNode = new AddressNode()
            {
                SourceId = row.Id,
                Type = AddressNodeTypes.Local,
                Name = row.Nazwa,
                Comment = row.Uwagi,
                Owner = row.Właściciel,
                Parent = parent
            };

            // The parent's Childrens collection must already exist; staircases created by
            // StairCasesImportTask start with an empty one.
            if (addressNode.Parent != null)
                addressNode.Parent.Childrens.Add(addressNode);

            Settings.Objects.AddressNodes.Add(addressNode);
        }

        //====================================================================================================

        protected override DataTable GetFilledDataTable()
        {
            // Loads the whole Lokale table through the source connection, with no database version
            // check.
            LokaleTableAdapter lokaleTableAdapter = new LokaleTableAdapter();
            lokaleTableAdapter.Connection = Settings.SourceDbConnection;
            Inkasent2PcDataSet.LokaleDataTable result = new Inkasent2PcDataSet.LokaleDataTable();

            lokaleTableAdapter.Fill(result);
            return result;
        }
    }
}
