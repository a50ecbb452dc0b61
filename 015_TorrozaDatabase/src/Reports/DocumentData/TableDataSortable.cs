/*
 * TableData with defaults for a sortable grid: grid lines on, horizontal, enabled, left-aligned
 * with a centred title, and an empty row list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Torroza.Models.Generic;

namespace Torroza.Database.Reports.DocumentData
{
    /// <summary>
    /// Rows are lists of object, so Cell is declared here for the serializer.
    /// </summary>
    [XmlInclude(typeof(Cell))]
    public class TableDataSortable : TableData
    {
        public TableDataSortable()
        {
            GridLines = true;
            NewPage = false;
            Orientation = Orientation.Horizontal;
            Enabled = true;
            Alignment = Align.Left;
            TitleAlignment = Align.Center;
            Data = new List<List<object>>();
        }

        ~TableDataSortable() { Dispose(false); }
    }
}
