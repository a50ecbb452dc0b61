/*
 * Carries what an export request needs: the panel type and the reads to export, both set once in
 * the constructor and read-only outside.
 */
using System.Collections.Generic;
using Torroza.Assets.Settings;
using Torroza.Database.Local.Views;

namespace Torroza.Database.Helpers
{
    public class ExportEventArgs
    {
        public IEnumerable<IViewRead> ReadsToExport { get; private set; }
        public PanelType PanelType { get; private set; }

        public ExportEventArgs(PanelType panelType, IEnumerable<IViewRead> readsToExport)
        {
            PanelType = panelType;
            ReadsToExport = readsToExport;
        }
    }
}
