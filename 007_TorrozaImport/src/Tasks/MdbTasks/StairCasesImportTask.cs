/*
 * Creates a staircase address node for each row of the Klatki table. Each node is linked to the
 * building node whose SourceId equals the row's Id_Budynku and added to
 * Settings.Objects.AddressNodes. Building nodes must therefore already be in that list. Locals
 * imported afterwards can find these staircases as parents.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Import.DataSets;
using Torroza.Import.Models;
using Torroza.Models.Routes;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class StairCasesImportTask : MdbTaskViewModel
    {
        //====================================================================================================

        public StairCasesImportTask(Settings settings) : base(settings)
        { }

        //====================================================================================================

        public override string TaskShortName
        {
            get { return "StairCasesImportTask"; }
        }

        //====================================================================================================

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            Inkasent2PcDataSet.KlatkiRow row = dataRow as Inkasent2PcDataSet.KlatkiRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            // The parent lookup scans the whole AddressNodes list for each row and matches only
            // Building nodes. With no match, Parent is null and the staircase is still added, just
            // unlinked.
            AddressNode addressNode = new AddressNode()
            {
                SourceId = row.Id,
                Type = AddressNodeTypes.Staircase,
                Name = row.Nazwa,
                Comment = row.Uwagi,
                Parent = Settings.Objects.AddressNodes.FirstOrDefault(e => e is AddressNode && (e as AddressNode).SourceId == row.Id_Budynku &&
                        (e as AddressNode).Type == AddressNodeTypes.Building),
                Childrens = new Collection<IAddressNode>()
            };

            // Childrens was created empty above, so LocalsImportTask can later add locals to this
            // staircase without a null check.
            if (addressNode.Parent != null)
                addressNode.Parent.Childrens.Add(addressNode);

            Settings.Objects.AddressNodes.Add(addressNode);
        }

        //====================================================================================================

        protected override DataTable GetFilledDataTable()
        {
            // Reads the entire Klatki table with no database version check.
            KlatkiTableAdapter klatkiTableAdapter = new KlatkiTableAdapter();
            klatkiTableAdapter.Connection = Settings.SourceDbConnection;
            Inkasent2PcDataSet.KlatkiDataTable result = new Inkasent2PcDataSet.KlatkiDataTable();

            klatkiTableAdapter.Fill(result);
            return result;
        }
    }
}
