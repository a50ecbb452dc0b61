/*
 * Links each building listed in the source table to a route. GetFilledDataTable loads the rows
 * and, on first use, builds lookups of imported routes and building address nodes, both keyed by
 * SourceId. MigrateRecord resolves both ids of each row through these lookups and records a
 * RouteAddressNode that carries the row's Lp as its order. MigrateRecord depends on those lookups,
 * so it must run after GetFilledDataTable. Cleanup empties and drops them so that a later run
 * rebuilds them from the current Settings.Objects.
 */
using Torroza.Import.Classes;
using Torroza.Import.Models;
using Torroza.Models.Routes;
using System;
using System.Data;
using System.Linq;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class BuildingsListsImportTask : MdbTaskViewModel
    {
        private System.Collections.Generic.Dictionary<int, Import.Models.Route> _routes;
        private System.Collections.Generic.Dictionary<int, Import.Models.AddressNode> _addressNodes;

        public BuildingsListsImportTask(Settings settings)
            : base(settings) { }

        public override string TaskShortName
        {
            get { return "BuildingsListsImportTask"; }
        }

        protected override DataTable GetFilledDataTable()
        {
            var adapter = new DataSets.Inkasent2PcDataSetTableAdapters.Lista_budynkówTableAdapter();

            adapter.Connection = Settings.SourceDbConnection;

            var table = new DataSets.Inkasent2PcDataSet.Lista_budynkówDataTable();

            adapter.Fill(table);

            // The lookup is built only when null, so repeated fills reuse the first snapshot of
            // Settings.Objects until Cleanup runs; ToDictionary throws if two routes share a
            // SourceId.
            if (_routes == null) _routes = Settings.Objects.Routes.OfType<Import.Models.Route>().ToDictionary(e => e.SourceId);

            // Only nodes of type Building are kept, so an Id_Budynku that matches a staircase or
            // local node fails the lookup in MigrateRecord.
            if (_addressNodes == null) _addressNodes = Settings.Objects.AddressNodes.OfType<Import.Models.AddressNode>().Where(e => e.Type == AddressNodeTypes.Building).ToDictionary(e => e.SourceId);

            return table;
        }

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            var row = dataRow as DataSets.Inkasent2PcDataSet.Lista_budynkówRow;

            if (row == null) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidDataSetRow", false));

            Import.Models.Route route;

            if (!_routes.TryGetValue(row.Id_Trasy, out route)) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidRouteId", false), row.Id);

            Import.Models.AddressNode addressNode;

            if (!_addressNodes.TryGetValue(row.Id_Budynku, out addressNode)) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidBuildingId", false), row.Id);

            if (row.IsLpNull()) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidBuildingId", false), row.Id);

            var routeAddressNode = new Models.RouteAddressNode
            {
                AddressNode = addressNode,
                OrderNumer = row.Lp,
                Route = route
            };

            // The link is stored both in the global collection and on the route, so each migrated
            // row adds exactly one entry to each.
            Settings.Objects.RouteAddressNodes.Add(routeAddressNode);

            route.Buildings.Add(routeAddressNode);
        }

        public override void Cleanup()
        {
            base.Cleanup();

            if (_addressNodes != null)
            {
                _addressNodes.Clear();

                _addressNodes = null;
            }

            if (_routes != null)
            {
                _routes.Clear();

                _routes = null;
            }
        }
    }
}
