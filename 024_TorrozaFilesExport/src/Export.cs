/*
 * Lets the user pick an export format for a set of reads through a save-file dialog, then builds
 * and runs the matching export object. All constructors funnel into the four-argument one, which
 * copies the reads into a list and derives their distinct measured values. GetExportType uses the
 * panel type and those values to build the list of offered formats and the dialog filter in the
 * same order, so the chosen filter index maps back to a format. Run hooks the export's Completed
 * event to open the file, call the caller's callback and dispose this object, and then starts the
 * export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Classes;
using Torroza.Files.Export.Exports;
using TemplateBasedExport = Torroza.Files.Export.Exports.TemplateBased.ExportTemplateBasedReadsInPanel;
using Torroza.Files.Export.Exports.TemplateBased.Settings;
using Torroza.Models;

namespace Torroza.Files.Export
{
    public class Export : IDisposable
    {
        /// <summary>
        /// Only set by the six-argument constructor; otherwise it stays null and is passed as is to
        /// the template-based export.
        /// </summary>
        private readonly IColumnHeadersService _columnHeadersService;
        protected string Header;
        protected string FilePath;
        protected Model Database;
        protected BackgroundWorker Worker;
        /// <summary>
        /// Holds the list copy made in the main constructor, so the caller's sequence is enumerated
        /// only once.
        /// </summary>
        protected IEnumerable<IViewRead> Reads;
        /// <summary>
        /// Optional caller-chosen formats; when non-null they replace the computed list, but only
        /// in the measured-values branch of GetExportType.
        /// </summary>
        private readonly ExportTypes[] _exportTypes;
        private readonly PanelType _panelType;

        /// <summary>
        /// Cached result of one call to GetVisibleColumnsFromPanel, handed on to the
        /// selected-columns export each time it asks.
        /// </summary>
        private Dictionary<string, string> _visibleColumnNames;
        public event ExportSelectedColumnsInPanel.GetVisibleColumnsFromPanelArgs GetVisibleColumnsFromPanel;

        /// <summary>
        /// Defaults to no reads, no forced formats and the Readings panel.
        /// </summary>
        public Export(Model database)
            : this ( database, new List<IViewRead> ( ) )
        {
        }

        public Export(Model database, IEnumerable<IViewRead> reads)
            : this ( database, reads, null )
        {
        }

        public Export(Model database, IEnumerable<IViewRead> reads, ExportTypes[] exportTypes)
            : this ( database, reads, exportTypes, PanelType.Readings )
        {
        }

        /// <summary>
        /// Runs the header-setting chain first, then stores the column headers service.
        /// </summary>
        public Export(Model database, string header, IEnumerable<IViewRead> reads, ExportTypes[] exportTypes, PanelType panelType, IColumnHeadersService columnHeadersService) : this ( database, header, reads, exportTypes, panelType )
        {
            _columnHeadersService = columnHeadersService;
        }

        public Export(Model database, string header, IEnumerable<IViewRead> reads, ExportTypes[] exportTypes) : this(database, header, reads, exportTypes, PanelType.Readings)
        {
        }

        public Export(Model database, string header, IEnumerable<IViewRead> reads, ExportTypes[] exportTypes, PanelType panelType)
            : this ( database, reads, exportTypes, panelType )
        {
            Header = header;
        }

        /// <summary>
        /// Each entry supplies the measured values that make a format eligible, the dialog filter
        /// text and a flag; entries whose PanelDedicated is true are dropped in the measured-values
        /// branch of GetExportType. Every type offered in the dialog needs a key here, since
        /// filters are looked up by indexer.
        /// </summary>
        private readonly Dictionary<ExportTypes, ExportProperties> _exports = new Dictionary<ExportTypes, ExportProperties>
        {
            {ExportTypes.ExportTemplateBasedReadsInPanel, new ExportProperties ( TemplateBasedExport.SupportedMeasuredValues , TemplateBasedExport.FileFilter, false)},
            {ExportTypes.InkasentPc2AddressStructure, new ExportProperties ( ExportTorrozaPc2AddressStructure.SupportedMeasuredValues , ExportTorrozaPc2AddressStructure.FileFilter, true)},
            {ExportTypes.InkasentPc3AddressStructure, new ExportProperties ( ExportTorrozaPc3AddressStructure.SupportedMeasuredValues , ExportTorrozaPc3AddressStructure.FileFilter, true)},
            {ExportTypes.InkasentWatermeterReads, new ExportProperties ( ExportWatermeterReads.SupportedMeasuredValues , ExportWatermeterReads.FileFilter, false)},
            {ExportTypes.InkasentGasmeterReads, new ExportProperties ( ExportGasmeterReads.SupportedMeasuredValues , ExportGasmeterReads.FileFilter, false)},
            {ExportTypes.InkasentHeatmeterReads, new ExportProperties ( ExportHeatmeterReads.SupportedMeasuredValues , ExportHeatmeterReads.FileFilter, false)},
            {ExportTypes.InkasentHeatdivisorsReads, new ExportProperties ( ExportHeatdivisorReads.SupportedMeasuredValues , ExportHeatdivisorReads.FileFilter, false)},
            {ExportTypes.InkasentPc2Reads, new ExportProperties ( ExportTorrozaPc2Reads.SupportedMeasuredValues , ExportTorrozaPc2Reads.FileFilter, false)},
            {ExportTypes.MonthlyWatermeterReadsReport, new ExportProperties ( MonthlyWatermeterReadsReport.SupportedMeasuredValues , MonthlyWatermeterReadsReport.FileFilter, true)},
		    {ExportTypes.AlarmReads, new ExportProperties ( ExportAlarms.SupportedMeasuredValues , ExportAlarms.FileFilter, true)},
			{ExportTypes.DiagnosticReads, new ExportProperties ( ExportDiagnostics.SupportedMeasuredValues , ExportDiagnostics.FileFilter, true)},
			{ExportTypes.SelectedColumnsInPanel, new ExportProperties ( ExportSelectedColumnsInPanel.SupportedMeasuredValues , ExportSelectedColumnsInPanel.FileFilter, false)},
        };

        /// <summary>
        /// Every other constructor ends here. A null database or null reads throw with a localized
        /// message before any field but the panel type is set.
        /// </summary>
        public Export(Model database, IEnumerable<IViewRead> reads, ExportTypes[] exportTypes, PanelType panelType)
        {
            _panelType = panelType;

            if (database == null)
                throw new InvalidOperationException(LanguageManager.Current.GetString("CurrentDatabaseIsNull"));
            if (reads == null)
                throw new InvalidOperationException(LanguageManager.Current.GetString("ReadsCollectionIsNull"));

            _exportTypes = exportTypes;
            Reads = reads.ToList ( );
            Database = database;

            // Deferred LINQ query: it re-runs over the copied reads each time it is enumerated and
            // yields each measured value once, taken only from reads that are measurement points.
            // If there are none, the query is empty and GetExportType falls to its last branch
            // unless the panel type picks another.
            MeasuredValues = Reads.OfType<IViewMeasurementPoint>().Select(e => e.MeasuredValue).Distinct();
        }

        /// <summary>
        /// This method is run to run the export. Please make sure to create the instance
        /// of the export object, then subscribe to events, and when ready to start the export - run the method.
        /// </summary>
        public void Run(Action<string> onExportCompleted)
        {
			// Null means no format was available or the dialog was cancelled; then nothing runs,
			// the callback is not called and this object is not disposed.
			var exportType = GetExportType();
			if ( exportType != null )
			{
				// Subscribed before the export starts so the handler is in place when it
				// completes.
				exportType.Completed += (s, e) =>
					                        {
												try
												{
													// Opens the saved file with its associated program;
													// if the shell cannot, a message with the path is
													// shown instead, and the callback still runs.
													Process.Start(FilePath);
												}
												catch (Win32Exception)
												{
													MessageBox.Show (
														string.Format (CultureInfo.CurrentCulture, LanguageManager.Current.GetString("FileSuccesfullySavedAs"), FilePath),
														LanguageManager.Current.GetString("Information"),
														MessageBoxButton.OK);
												}

												onExportCompleted(FilePath);
												// Ends this object's life after the callback, so one
												// instance serves one export.
												Dispose ( );
											};

				exportType.Run();
                    
			}
		}

	    public void Dispose()
	    {
		    GC.SuppressFinalize(this);
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		    // Clearing the event releases the panel subscribers held by this object.
		    GetVisibleColumnsFromPanel = null;

			if ( Worker != null )
		    {
			    Worker.Dispose();
			    Worker = null;
		    }

			MeasuredValues = null;
		}

	    protected IEnumerable<AT.Models.Devices.MeasuredValue> MeasuredValues {get; set;}

	    /// <summary>
	    /// OrderBy returns a new list, so callers must use the returned one; the list passed in
	    /// also gains the alarm type. The diagnostics variant below works the same way.
	    /// </summary>
	    private static List<ExportTypes> AddAlarmExportType(List<ExportTypes> exportTypes)
	    {
			exportTypes.Add(ExportTypes.AlarmReads);
			exportTypes = exportTypes.OrderBy(e => e).ToList();
			return exportTypes;
		}

	    private static List<ExportTypes> AddDiagnosticsExportType(List<ExportTypes> exportTypes)
	    {
			exportTypes.Add(ExportTypes.DiagnosticReads);
			exportTypes = exportTypes.OrderBy(e => e).ToList();
			return exportTypes;
		}

        /// <summary>
        /// Builds the offered formats per panel type, shows the dialog and turns the chosen filter
        /// into an export instance.
        /// </summary>
        private ExportBase GetExportType()
        {
            string filter;
            List<ExportTypes> supportedTypes = new List<ExportTypes>();

			// Alarm and diagnostics panels offer only their own format, and the monthly report
			// panel offers only the monthly report.
			if ( _panelType == PanelType.AlarmsPanel )
			{
			    supportedTypes = AddAlarmExportType(supportedTypes);

			    if (supportedTypes.Contains(ExportTypes.ExportTemplateBasedReadsInPanel))
			    {
			        supportedTypes.Remove(ExportTypes.ExportTemplateBasedReadsInPanel);
			        supportedTypes.Insert(0, ExportTypes.ExportTemplateBasedReadsInPanel);
			    }

				filter = string.Join("|", supportedTypes.Select(e => _exports[e].FileFilter));
			}
			else if ( _panelType == PanelType.DiagnosticsPanel )
			{
				supportedTypes = AddDiagnosticsExportType(supportedTypes);

			    if (supportedTypes.Contains(ExportTypes.ExportTemplateBasedReadsInPanel))
			    {
			        supportedTypes.Remove(ExportTypes.ExportTemplateBasedReadsInPanel);
			        supportedTypes.Insert(0, ExportTypes.ExportTemplateBasedReadsInPanel);
			    }

				filter = string.Join("|", supportedTypes.Select(e => _exports[e].FileFilter));
			}
			else if ( _panelType == PanelType.WatermeterMonthlyReport )
			{
				supportedTypes = new List<ExportTypes>{ExportTypes.MonthlyWatermeterReadsReport};
			    filter = string.Join("|", supportedTypes.Select(e => _exports[e].FileFilter));
			}
			else if (MeasuredValues.Any())
			{
			    // Only the reads' measured values decide eligibility here; for example, reads
			    // whose values appear only in the watermeter entry's supported list yield just
			    // InkasentWatermeterReads.
			    AddAddressStructureExportTypes(supportedTypes);

                // With nothing eligible the user sees an error and the export stops.
                if (!supportedTypes.Any())
				{
					MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString("NoSupportedExportTypes"), LanguageManager.Current.GetString("ExportError"), MessageBoxButton.OK, MessageBoxImage.Error);
					return null;
				}

                // Keeps only non-dedicated types. For example, {TorrozaPc3AddressStructure,
                // TorrozaWatermeterReads} becomes {TorrozaWatermeterReads}.
                supportedTypes = supportedTypes	.Join(_exports.Where (e => !e.Value.PanelDedicated), i => i, o => o.Key, (i, o) => i)
                                            .OrderBy(e => e)
                                            .ToList();

				// Sorting by enum value fixes the order, then the template-based format, if
				// present, is moved to the front so it becomes the dialog's first filter.
				if (supportedTypes.Contains(ExportTypes.ExportTemplateBasedReadsInPanel))
				{
				    supportedTypes.Remove(ExportTypes.ExportTemplateBasedReadsInPanel);
				    supportedTypes.Insert(0, ExportTypes.ExportTemplateBasedReadsInPanel);
				}

				// Applied after the empty check, so caller-given formats are shown only when the
				// reads had at least one eligible format; they are used in the given order and
				// must all be keys of the export table.
				if (_exportTypes != null)
					supportedTypes = _exportTypes.ToList();
				filter = string.Join ( "|", supportedTypes.Select(e => _exports[e].FileFilter));
			}
			else
			{
				// Without measured values only the two address structure formats are offered.
				supportedTypes.Add(ExportTypes.InkasentPc2AddressStructure);
				supportedTypes.Add(ExportTypes.InkasentPc3AddressStructure);

				if (supportedTypes.Contains(ExportTypes.ExportTemplateBasedReadsInPanel))
				{
				    supportedTypes.Remove(ExportTypes.ExportTemplateBasedReadsInPanel);
				    supportedTypes.Insert(0, ExportTypes.ExportTemplateBasedReadsInPanel);
				}

				filter = string.Join("|", supportedTypes.Select(e => _exports[e].FileFilter));
			}


			// The filter string lists the formats in supportedTypes order, which is what lets the
			// selected filter index be mapped back.
			var dlg = new System.Windows.Forms.SaveFileDialog
                          {
							  Filter = filter
                          };

			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Set before the instance is built because every export constructor receives it.
				FilePath = dlg.FileName;

				// FilterIndex is 1-based: with {ExportTemplateBasedReadsInPanel,
				// InkasentWatermeterReads}, picking the second filter gives index 2 and
				// supportedTypes[1], the watermeter format.
				var selectedType = supportedTypes[dlg.FilterIndex - 1];

				return GetExportTypeInstance(selectedType);
			}

			return null;
		}
        
		/// <summary>
		/// Prepares an export method instance.
		/// </summary>
		private ExportBase GetExportTypeInstance(ExportTypes exportType)
		{
			// Each format gets the file path and database; the address structure formats get no
			// reads, and only some formats get the header.
			switch (exportType)
			{
				case ExportTypes.InkasentPc2AddressStructure:
					return new ExportTorrozaPc2AddressStructure(FilePath, Database);

				case ExportTypes.InkasentPc3AddressStructure:
					return new ExportTorrozaPc3AddressStructure(FilePath, Database);


				case ExportTypes.InkasentPc2Reads:
					return new ExportTorrozaPc2Reads(FilePath, Database, Reads);

				case ExportTypes.InkasentWatermeterReads:
					return new ExportWatermeterReads(FilePath, Database, Header, Reads);

				case ExportTypes.InkasentGasmeterReads:
					return new ExportGasmeterReads(FilePath, Database, Header, Reads);

				case ExportTypes.InkasentHeatmeterReads:
					return new ExportHeatmeterReads(FilePath, Database, Header, Reads);

				case ExportTypes.InkasentHeatdivisorsReads:
					return new ExportHeatdivisorReads(FilePath, Database, Header, Reads);

				case ExportTypes.AlarmReads:
					return new ExportAlarms(FilePath, Database, Header, Reads);

				case ExportTypes.DiagnosticReads:
					return new ExportDiagnostics(FilePath, Database, Header, Reads);

				case ExportTypes.MonthlyWatermeterReadsReport:
					return new MonthlyWatermeterReadsReport(FilePath, Database, Header, Reads);

				case ExportTypes.SelectedColumnsInPanel:
					var exportSelectedColumnsInPanel = new ExportSelectedColumnsInPanel ( FilePath, Database, Reads, _panelType );

				    // Invoked once here, so a handler must already be attached; its answer is
				    // cached and replayed to the export through the forwarding handler below.
				    _visibleColumnNames = GetVisibleColumnsFromPanel(_panelType);

                    exportSelectedColumnsInPanel.GetVisibleColumnsFromPanel += ExportSelectedColumnsInPanel_GetVisibleColumnsFromPanel;

					return exportSelectedColumnsInPanel;

				case ExportTypes.ExportTemplateBasedReadsInPanel:
					// Receives the column headers service, which is null unless the six-argument
					// constructor was used.
					return new TemplateBasedExport ( FilePath, Database, Reads, _panelType, _columnHeadersService );

				// Types without a case here yield null, which Run treats like a cancelled dialog.
				default:
					return null;
			}
		}

		/// <summary>
		/// Adds every table entry except InkasentPc2AddressStructure whose supported measured
		/// values share at least one value with the reads', in the table's enumeration order; the
		/// caller re-sorts afterwards.
		/// </summary>
		private void AddAddressStructureExportTypes(ICollection<ExportTypes> exportTypes)
		{
			foreach (var export in _exports.Where(e => e.Key != ExportTypes.InkasentPc2AddressStructure))
			{
				if (export.Value.SupportedMeasuredValues.Any(sv => MeasuredValues.Contains(sv)))
					exportTypes.Add(export.Key);
			}
		}

	    /// <summary>
	    /// Returns the cached columns whatever panel type is asked for.
	    /// </summary>
	    private Dictionary<string, string> ExportSelectedColumnsInPanel_GetVisibleColumnsFromPanel(PanelType panelType)
	    {
	        return _visibleColumnNames;
	    }
    }
}
