/*
 * Bundles the settings for one export: the measured values it supports, a file filter string, and
 * whether it is tied to a panel.
 */
using System.Collections.Generic;
using AT.Models.Devices;

namespace Torroza.Files.Export.Classes
{
    class ExportProperties
    {
        public IEnumerable<MeasuredValue> SupportedMeasuredValues { get; set; }
        public string FileFilter { get; set; }
        public bool PanelDedicated { get; set; }

        /// <summary>
        /// panelDedicated is optional and defaults to false, so a call with two arguments creates a
        /// non-panel export.
        /// </summary>
        public ExportProperties(IEnumerable<MeasuredValue> supportedMeasuredValues, string fileFilter, bool panelDedicated = false)
        {
            SupportedMeasuredValues = supportedMeasuredValues;
            FileFilter = fileFilter;
            PanelDedicated = panelDedicated;
        }
    }
}
