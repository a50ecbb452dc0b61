using System;
using System.Collections;
using Torroza.Files.Export.Classes;

namespace Torroza.Controls.ReadsPanels.Classes
{
    /// <summary>What a panel hands to the export command: one export type and how to get the reads.</summary>
    public class ExportData
    {
        public ExportTypes ExportType { get; set; }
        public Func<IEnumerable> GetReads { get; set; }
    }
}
