/*
 * Copies each row of the Trasy table into a new Route holding the row's Id as SourceId and its
 * name, and appends it to Settings.Objects.Routes.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Import.DataSets;
using Torroza.Import.Models;
using Torroza.Models.Routes;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class RoutesImportTask : MdbTaskViewModel
    {
        //====================================================================================================

        public RoutesImportTask(Settings settings) : base(settings)
        { }

        //====================================================================================================

        public override string TaskShortName
        {
            get { return "RoutesImportTask"; }
        }

        //====================================================================================================

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            // An unexpected row type becomes null through the as-cast and is reported as an
            // invalid row.
            Inkasent2PcDataSet.TrasyRow row = dataRow as Inkasent2PcDataSet.TrasyRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            // Buildings starts empty; this task links no address nodes to the route and only
            // records its id and name.
            Route route = new Route()
            {
                SourceId = row.Id,
                Name = row.Nazwa,
                Buildings = new Collection<IRouteAddressNode>()
            };

            // No duplicate check is made, so two rows with the same Id produce two Route objects.
            Settings.Objects.Routes.Add(route);
        }

        //====================================================================================================

        protected override DataTable GetFilledDataTable()
        {
            // The whole Trasy table is read through Settings.SourceDbConnection, regardless of
            // Settings.DatabaseVersion.
            TrasyTableAdapter trasyTableAdapter = new TrasyTableAdapter();
            trasyTableAdapter.Connection = Settings.SourceDbConnection;
            Inkasent2PcDataSet.TrasyDataTable result = new Inkasent2PcDataSet.TrasyDataTable();

            trasyTableAdapter.Fill(result);
            return result;
        }
    }
}
