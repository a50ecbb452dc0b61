/*
 * Carries an export request, holding the panel it came from and the reads to export; both are set
 * once in the constructor and are read-only afterwards.
 */
using System.Collections.Generic;
using Torroza.Assets.Settings;
using Torroza.Database.Local.Views;

namespace Torroza.Database.Helpers
{
    public class ExportEventArgs
    {
        public Torroza.Assets.Settings.PanelType PanelType { get; private set; }

        public IEnumerable<IViewRead> ReadsToExport { get; private set; }

        public ExportEventArgs(PanelType panelType, IEnumerable<IViewRead> readsToExport)
        {
            PanelType = panelType;
            ReadsToExport = readsToExport;
        }
    }
}
