/*
 * Lets the user pick an export format and a target file for a set of reads, then runs the matching
 * exporter and opens the file it writes. The constructor snapshots the reads and their distinct
 * measured values. Run asks GetExportType for an exporter, which builds a save-dialog filter from
 * the types that fit the reads or panel and maps the chosen filter back to a type. When the
 * exporter completes, the handler opens the file, passes its path to the caller and disposes this
 * object, so each instance serves one export.
 */
using Torroza.Files.Export.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.ComponentModel;
using System.Diagnostics;

using Torroza.Assets.Languages;
using Torroza.Assets.Settings;

using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Exports;
using AT.Models.Devices;

namespace Torroza.Files.Export
{
    public class Export : IDisposable
    {
        /// <summary>
        /// Raised only when SelectedColumnsInPanel is chosen, and its return value supplies the
        /// column names, so a handler must be attached before Run in that case.
        /// </summary>
        public event ExportSelectedColumnsInPanel.GetVisibleColumnsFromPanelArgs GetVisibleColumnsFromPanel;

        /// <summary>
        /// GetExportType indexes this dictionary for every type it offers, so each offered type
        /// needs an entry here. Dictionary order is not used, because the computed lists are sorted
        /// by enum value before the filter string is built.
        /// </summary>
        private readonly Dictionary<ExportTypes, ExportProperties> _exports = new Dictionary<ExportTypes, ExportProperties>()
        { {
            ExportTypes.InkasentPc2AddressStructure,
            new ExportProperties(
                ExportInkasentPc2AddressStructure.SupportedMeasuredValues,
                ExportInkasentPc2AddressStructure.FileFilter,
                true
            ) }, {
            ExportTypes.InkasentWatermeterReads,
            new ExportProperties(
                ExportWatermeterReads.SupportedMeasuredValues,
                ExportWatermeterReads.FileFilter,
                false
            ) }, {
            ExportTypes.InkasentGasmeterReads,
            new ExportProperties(
                ExportGasmeterReads.SupportedMeasuredValues,
                ExportGasmeterReads.FileFilter,
                false
            ) }, {
            ExportTypes.InkasentHeatmeterReads,
            new ExportProperties(
                ExportHeatmeterReads.SupportedMeasuredValues,
                ExportHeatmeterReads.FileFilter,
                false
            ) }, {
            ExportTypes.InkasentHeatdivisorsReads,
            new ExportProperties(
                ExportHeatdivisorReads.SupportedMeasuredValues,
                ExportHeatdivisorReads.FileFilter,
                false
            ) }, {
            ExportTypes.InkasentPc2Reads,
            new ExportProperties(
                ExportInkasentPc2Reads.SupportedMeasuredValues,
                ExportInkasentPc2Reads.FileFilter,
                false
            ) }, {
            ExportTypes.MonthlyWatermeterReadsReport,
            new ExportProperties(
                MonthlyWatermeterReadsReport.SupportedMeasuredValues,
                MonthlyWatermeterReadsReport.FileFilter,
                true
            ) }, {
            ExportTypes.AlarmReads,
            new ExportProperties(
                ExportAlarms.SupportedMeasuredValues,
                ExportAlarms.FileFilter,
                true
            ) }, {
            ExportTypes.SelectedColumnsInPanel,
            new ExportProperties(
                ExportSelectedColumnsInPanel.SupportedMeasuredValues,
                ExportSelectedColumnsInPanel.FileFilter,
                false
            ) }
        };

        /// <summary>
        /// When set, this fixes both the dialog filters and the mapping from the chosen filter
        /// index for reads with measured values outside the alarm panel. It must then only hold
        /// types that are keys of _exports.
        /// </summary>
        private readonly ExportTypes[] _exportTypes;
        /// <summary>
        /// Alarm sends GetExportType down the alarm-only branch; the value is also handed to the
        /// selected-columns exporter and to the visible-columns event.
        /// </summary>
        private PanelType _panelType;

        /// <summary>
        /// Assigned only after the save dialog returns OK; the completion handler opens and reports
        /// this path.
        /// </summary>
        protected string FilePath;
        protected Model Database;
        protected BackgroundWorker Worker;
        /// <summary>
        /// Holds a list copy made in the constructor, so later changes to the caller's collection
        /// do not reach the export.
        /// </summary>
        protected IEnumerable<IViewRead> Reads;
        /// <summary>
        /// A deferred Distinct over Reads, evaluated on each use; Dispose sets it to null.
        /// </summary>
        protected IEnumerable<MeasuredValue> MeasuredValues { get; set; }

        /// <summary>
        /// With no reads there are no measured values, so outside the alarm panel only the
        /// address-structure export is offered.
        /// </summary>
        public Export(Model database) : this(database, new List<IViewRead>()) { }

        /// <summary>
        /// Visible columns captured when the selected-columns export is chosen, later served to
        /// that exporter.
        /// </summary>
        private Dictionary<string, string> _visibleColumnNames;

        public Export(Model database, IEnumerable<IViewRead> reads, ExportTypes[] exportTypes = null, PanelType panelType = PanelType.None)
        {
            _panelType = panelType;

            // Both null checks throw NullReferenceException with a localized message; _panelType
            // is already set by then.
            if (database == null)
                throw new NullReferenceException(LanguageManager.Current.GetString("CurrentDatabaseIsNull"));

            if (reads == null)
                throw new NullReferenceException(LanguageManager.Current.GetString("ReadsCollectionIsNull"));

            _exportTypes = exportTypes;
            Reads = reads.ToList();

            Database = database;

            // Only reads that implement IViewMeasurementPoint add values; other reads are still
            // passed to exporters but do not affect which types are offered.
            var measuredValues = Reads.OfType<IViewMeasurementPoint>().Select(e => e.MeasuredValue);
            MeasuredValues = measuredValues.Distinct();
        }

        /// <summary>
        /// If GetExportType returns null (dialog cancelled, no supported type, or a type with no
        /// case) nothing runs and onExportCompleted is not called.
        /// </summary>
        public void Run(Action<string> onExportCompleted)
        {
            var model = GetExportType();
            if (model != null)
            {
                // Subscribed before model.Run so a completion raised during Run is still handled.
                model.Completed += new ExportBase.CompletedEventHandler((s, e) =>
                {
                    try
                    {
                        // Opens the written file through the shell with its associated
                        // application.
                        Process.Start(FilePath);
                    }
                    catch (Win32Exception ex)
                    {
                        // Only this native error code is swallowed; any other Win32Exception
                        // propagates out of the handler, skipping the callback and Dispose.
                        if (ex.NativeErrorCode != -2147221003)
                            throw;
                    }

                    onExportCompleted(FilePath);

                    // Disposing here nulls MeasuredValues, so the same instance must not run a
                    // second export outside the alarm panel.
                    Dispose();
                });

                model.Run();
            }
        }

        /// <summary>
        /// Returns the exporter for the filter the user chose, or null. Branches: the alarm panel
        /// offers only AlarmReads; reads with measured values offer matching types; otherwise only
        /// the address structure.
        /// </summary>
        private Torroza.Files.Export.Exports.ExportBase GetExportType()
        {
            string filterString;
            var measuredExportTypes = new List<ExportTypes>();
            if (_panelType == PanelType.Alarm)
            {
                measuredExportTypes.Add(ExportTypes.AlarmReads);
                measuredExportTypes = measuredExportTypes.OrderBy(e => e).ToList();
                filterString = string.Join("|", measuredExportTypes.Select(e => _exports[e].FileFilter));
            }
            else if (MeasuredValues.Any())
            {
                // The address structure is left out here because it is offered only when the reads
                // carry no measured values.
                foreach (var exportType in _exports.Where(e => e.Key != ExportTypes.InkasentPc2AddressStructure))
                {
                    // A type qualifies if any of its supported values appears among the reads'
                    // values; one shared value is enough.
                    if (exportType.Value.SupportedMeasuredValues.Any(sv => MeasuredValues.Contains(sv)))
                        measuredExportTypes.Add(exportType.Key);
                }

                // This emptiness check runs on the list before the PanelDedicated filter below.
                if (!measuredExportTypes.Any())
                {
                    System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, LanguageManager.Current.GetString("NoSupportedExportTypes"), LanguageManager.Current.GetString("ExportError"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return null;
                }

                // Join keeps only types whose PanelDedicated is false; the result is then sorted
                // by enum value.
                measuredExportTypes = measuredExportTypes
                    .Join(_exports.Where(e => !e.Value.PanelDedicated),
                        i => i,
                        o => o.Key,
                        (i, o) => i)
                    .OrderBy(e => e).ToList();

                // A caller-supplied list replaces the computed one entirely and keeps its own
                // order, with no sort.
                if (_exportTypes != null)
                    measuredExportTypes = _exportTypes.ToList();
                filterString = String.Join("|", measuredExportTypes.Select(e => _exports[e].FileFilter));
            }
            else
            {
                //dodatkowe typy eksportu które nie posiadają charakterystyki pomiarowej (tu jest eksport PC2ki)
                measuredExportTypes.Add(ExportTypes.InkasentPc2AddressStructure);
                measuredExportTypes = measuredExportTypes.OrderBy(e => e).ToList();
                filterString = String.Join("|", measuredExportTypes.Select(e => _exports[e].FileFilter));
            }

            var saveFileDialog = new SaveFileDialog
            {
                Filter = filterString
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FilePath = saveFileDialog.FileName;

                // FilterIndex is 1-based, so it maps back into measuredExportTypes by position.
                // For [InkasentWatermeterReads, SelectedColumnsInPanel], picking the second filter
                // gives index 1, SelectedColumnsInPanel. This holds only while each FileFilter
                // adds exactly one filter entry in list order.
                switch (measuredExportTypes[saveFileDialog.FilterIndex - 1])
                {
                    case ExportTypes.Excel:
                        return new ExportXlsx(FilePath, Database, Reads);
                    case ExportTypes.InkasentPc2AddressStructure:
                        return new ExportInkasentPc2AddressStructure(FilePath, Database);
                    case ExportTypes.InkasentPc2Reads:
                        return new ExportInkasentPc2Reads(FilePath, Database, Reads);
                    case ExportTypes.InkasentWatermeterReads:
                        return new ExportWatermeterReads(FilePath, Database, Reads);
                    case ExportTypes.InkasentGasmeterReads:
                        return new ExportGasmeterReads(FilePath, Database, Reads);
                    case ExportTypes.InkasentHeatmeterReads:
                        return new ExportHeatmeterReads(FilePath, Database, Reads);
                    case ExportTypes.InkasentHeatdivisorsReads:
                        return new ExportHeatdivisorReads(FilePath, Database, Reads);
                    case ExportTypes.PwiKAlsalio:
                        return new ExportPWiKAlsalio(FilePath, Database, Reads);
                    case ExportTypes.StandardExcel:
                        return new ExportStandardExcel(FilePath, Database, Reads);
                    case ExportTypes.AlarmReads:
                        return new ExportAlarms(FilePath, Database, Reads);
                    case ExportTypes.MonthlyWatermeterReadsReport:
                        return new MonthlyWatermeterReadsReport(FilePath, Database, Reads);
                    case ExportTypes.SelectedColumnsInPanel:
                        // The columns are taken from this object's subscribers now and cached,
                        // then served to the exporter through the handler below.
                        var model = new ExportSelectedColumnsInPanel(FilePath, Database, Reads, _panelType);
                        _visibleColumnNames = GetVisibleColumnsFromPanel(_panelType);
                        model.GetVisibleColumnsFromPanel += new Files.Export.Exports.ExportSelectedColumnsInPanel.GetVisibleColumnsFromPanelArgs(ExportSelectedColumnsInPanel_GetVisibleColumnsFromPanel);
                        return model;
                }
            }

            // Also reached when the chosen type has no case in the switch.
            return null;
        }

        /// <summary>
        /// Ignores panelType and returns the dictionary cached when the export was chosen.
        /// </summary>
        private Dictionary<string, string> ExportSelectedColumnsInPanel_GetVisibleColumnsFromPanel(PanelType panelType)
        {
            return _visibleColumnNames;
        }

        public void Dispose()
        {
            // Drops every subscriber, so no visible-columns handler stays attached to this object.
            GetVisibleColumnsFromPanel = null;

            if (Worker != null)
            {
                Worker.Dispose();
                Worker = null;
            }

            MeasuredValues = null;
        }
    }
}
