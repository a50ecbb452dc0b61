/*
 * Exports meter readings from one panel as a delimited text file shaped by an imported export
 * template. The constructor picks the panel type and loads the template for it. The background
 * worker then runs the steps in order. It turns the views into row objects, builds an optional
 * header from the template's visible columns, and writes one formatted line per row. The
 * template's encoding and end-of-line separator are used throughout. The panel type chosen at
 * construction decides which view type is read, which row type is built and which column names
 * each line can fill. An optional header service can replace the template's column list and the
 * header translations.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Converters;
using Torroza.Files.Export.Exports;
using Torroza.Files.Export.Exports.TemplateBased.Settings;
using Torroza.Files.Export.Exports.TemplateBased.Settings.Import;
using Torroza.Files.Export.OutputDatas;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace Torroza.Files.Export.Exports.TemplateBased
{
    /// <summary>
    /// One export instance serves exactly one panel type. Changing the panel needs a new instance,
    /// because the template is loaded once in the constructor.
    /// </summary>
    public class ExportTemplateBasedReadsInPanel : ExportBase
    {
        /// <summary>
        /// The template imported for the panel type. Its Format holds the text qualifier, column
        /// separator, header flag, encoding and end-of-line settings, and its Columns hold the
        /// default column list.
        /// </summary>
        private ExportTemplateSettings _exportTemplateSettings;
        /// <summary>
        /// Fixed at construction; every switch in the class branches on this value.
        /// </summary>
        private PanelType _panelType;
        /// <summary>
        /// This is set only by the constructor that takes a header service. GetHeader and GetLine
        /// both use it; without it they take the template's columns under their localized names.
        /// </summary>
        private readonly IColumnHeadersService _headersService;
        /// <summary>
        /// Enumerates every value of the MeasuredValue enum, with no filtering.
        /// </summary>
        public static IEnumerable<AT.Models.Devices.MeasuredValue> SupportedMeasuredValues => (AT.Models.Devices.MeasuredValue[])Enum.GetValues(typeof(AT.Models.Devices.MeasuredValue));

        /// <summary>
        /// Builds a file-dialog filter in the "description|pattern" form: the localized name of
        /// this export followed by the csv pattern.
        /// </summary>
        public static string FileFilter => LanguageManager.Current.GetString("ExportTemplateBasedReadsInPanel") + "|*.csv";

        /// <summary>
        /// Chains to the other constructor first, so the template is already loaded before the
        /// header service is stored.
        /// </summary>
        public ExportTemplateBasedReadsInPanel(string filePath, Model database,
            IEnumerable<IViewRead> reads, PanelType panelType, IColumnHeadersService headerService) : this(filePath,
            database, reads, panelType)
        {
            _headersService = headerService;
        }

        /// <summary>
        /// The base class receives an encoding taken from the UI culture's ANSI code page.
        /// WorkerDoWork, however, opens its own writer with the template's encoding.
        /// </summary>
        public ExportTemplateBasedReadsInPanel(string filePath, Model database,
             IEnumerable<IViewRead> reads, PanelType panelType) :
             base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads)
        {
            // Must be assigned before GetSettings runs, because the import strategy is chosen by
            // the panel type.
            _panelType = panelType;
            // The template is loaded once here and reused for every header and line.
            _exportTemplateSettings = GetSettings();
        }

        /// <summary>
        /// Asks the default import strategy for this panel type to import a template. The boolean
        /// result of TryImportTemplate is ignored and only the out value is returned. GetDataRows
        /// rejects the export later if that value is null.
        /// </summary>
        private ExportTemplateSettings GetSettings()
        {
            TemplateImportStrategyFactory.GetStrategy(TemplateImportStrategy.Default, _panelType)
                .TryImportTemplate(out var returnValue);

            return returnValue;
        }


        /// <summary>
        /// Converts the base class's Reads into row objects for the current panel type. Each branch
        /// keeps only the views of its own type via OfType, so reads of other meter kinds are
        /// silently skipped. Rows for which the export helper returns null are dropped, so the
        /// result can hold fewer rows than there are reads. The template's Format is passed to
        /// every helper so values are formatted as the template says.
        /// </summary>
        protected override List<object> GetDataRows()
        {
            var dataRows = new List<object>();
            // A missing database stops the export before any row is built, with a localized
            // message.
            if (Database == null)
            {
                throw new NullReferenceException(LanguageManager.Current.GetString("DataContextIsNull"));
            }

            // A template that failed to import leaves this null; the export is refused rather than
            // writing an unformatted file.
            if (_exportTemplateSettings == null)
            {
                throw new ApplicationException("_exportTemplateSettings is set");
            }

            switch (_panelType)
            {
                // Water meter panel: each read needs both a read-type converter and a
                // measured-value converter.
                case PanelType.WatermeterPanel:
                    var converterWaterMeter = new MeasuredValueToShortcatConverter();
                    var convertReadType = new ReadTypeToStringConverter();
                    foreach (var watermeterRead in Reads.OfType<ViewWaterMeterRead>())
                    {
                        var dataWatermeterRead = ExportWatermeterReads.GetDataWatermeterRead(watermeterRead,
                            convertReadType, converterWaterMeter,
                            _exportTemplateSettings.Format);
                        if (dataWatermeterRead != null)
                        {
                            dataRows.Add(dataWatermeterRead);
                        }
                    }
                    return dataRows;
                // Monthly report: rows are built by the report helper, and no read-type converter
                // is used. GetHeader and GetWaterMeterReportLine later rely on these rows being
                // DataWatermeterRead objects with month and volume arrays.
                case PanelType.WatermeterMonthlyReport:
                    var converterWaterMeterReport = new MeasuredValueToShortcatConverter();
                    foreach (var waterMeterRead in Reads.OfType<ViewWaterMeterRead>())
                    {
                        var dataWatermeterRead = MonthlyWatermeterReadsReport.GetWatermeterReportRead(waterMeterRead,
                            converterWaterMeterReport,
                            _exportTemplateSettings.Format);
                        if (dataWatermeterRead != null)
                        {
                            dataRows.Add(dataWatermeterRead);
                        }
                    }
                    return dataRows;
                // Gas, heat divisor and heat meter branches share the same pattern: a read-type
                // converter, a per-type helper and the null filter.
                case PanelType.GasmeterPanel:
                    var converter = new ReadTypeToStringConverter();
                    foreach (var gasmeterRead in Reads.OfType<ViewGasMeterRead>())
                    {
                        var dataGasmeterRead =
                            ExportGasmeterReads.GetDataGasmeterRead(gasmeterRead, converter,
                                _exportTemplateSettings.Format);
                        if (dataGasmeterRead != null)
                        {
                            dataRows.Add(dataGasmeterRead);
                        }
                    }
                    return dataRows;
                case PanelType.HeatdivisorsPanel:
                    var heatDivisorConverter = new ReadTypeToStringConverter();
                    foreach (var read in Reads.OfType<ViewHeatDivisorRead>())
                    {
                        var dataReadRow = ExportHeatdivisorReads.GetDataHeatdivisorRead(read, heatDivisorConverter,
                            _exportTemplateSettings.Format);
                        if (dataReadRow != null)
                        {
                            dataRows.Add(dataReadRow);
                        }
                    }
                    return dataRows;
                case PanelType.HeatmeterPanel:
                    var heatMeterConverter = new ReadTypeToStringConverter();
                    foreach (var read in Reads.OfType<ViewHeatMeterRead>())
                    {
                        var dataReadRow = ExportHeatmeterReads.GetDataHeatmeterRead(read, heatMeterConverter,
                            _exportTemplateSettings.Format);
                        if (dataReadRow != null)
                        {
                            dataRows.Add(dataReadRow);
                        }
                    }

                    return dataRows;

                // A panel type with no branch here cannot be exported and fails at once.
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns null when the template turns off the header row, and WorkerDoWork then writes
        /// nothing for it. Otherwise the column names are resolved with the same fallback chain
        /// GetLine uses: header service, then template Columns, then an empty array. Using the same
        /// chain keeps header cells aligned with the data cells.
        /// </summary>
        protected override string GetHeader(IEnumerable<object> objects)
        {
            if (!_exportTemplateSettings.Format.IncludeHeaderRow) return null;
            IEnumerable<string> translatedHeaders;
            try
            {
                // If the service is absent or returns null, the template's own columns are used.
                // An empty array keeps the rest of the method working when neither is available.
                var visibleColumns = _headersService?.GetVisibleColumns(_exportTemplateSettings) ?? _exportTemplateSettings.Columns ?? new string[0];
                // Without a service, each column key is translated on its own through
                // LanguageManager.String.
                translatedHeaders = _headersService?.TranslateHeaders(_panelType, visibleColumns) ?? visibleColumns.Select(LanguageManager.String);
            }
            catch (Exception e)
            {
                // Any failure is printed to the console and rethrown, so the export aborts.
                Console.WriteLine(e);
                throw;
            }

            var headers = translatedHeaders.ToList();
            // The monthly report adds one header cell per month after the fixed columns. The month
            // list comes from the row with the most months. For example, if rows carry 2, 5 and 3
            // months, the header gets 5 month cells, taken from the first row that has 5.
            if (_panelType == PanelType.WatermeterMonthlyReport)
            {
                // Rows whose Months array is null are left out so Max and Length cannot hit a
                // null.
                var items = objects.OfType<DataWatermeterRead>()
                    .Where(e => e.Months != null).ToArray();
                // With no qualifying rows the maximum is 0, and no month cells are added.
                var maxMothsCount = items.Length > 0 ? items.Max(e => e.Months.Length) : 0;
                if (maxMothsCount > 0)
                {
                    var itemWithMostMonths = items.FirstOrDefault(e => e.Months.Length == maxMothsCount);
                    // Months are sorted newest first. Each month becomes the localized
                    // "VolumeWithUnit" text followed by the month in the UI culture's year-month
                    // ("y") pattern.
                    headers.AddRange(((itemWithMostMonths != null)
                            ? itemWithMostMonths.Months
                                .OrderByDescending(ob => ob).ToList()
                            : null)
                        .Select(e => string.Format(LanguageManager.UiCulture, "{0} {1:y}",
                            LanguageManager.Current.GetString("VolumeWithUnit"), e)));
                }
            }

            // The header passes through the same quoting and separator formatting as the data
            // lines.
            return FormatCsvLine(headers.ToArray());
        }

        /// <summary>
        /// Runs on the background worker. The order matters: rows are built before the header,
        /// because the monthly header needs the rows to count months. Each line is followed by the
        /// template's end-of-line string, including the last one. The file is overwritten, not
        /// appended to.
        /// </summary>
        protected override void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var rows = GetDataRows();
                // Encoding and line separator come from the template's file settings, not from the
                // base class's code-page encoding.
                var encoding = _exportTemplateSettings.Format.FileSettings.Encoding.GetEncoding();
                var eol = _exportTemplateSettings.Format.FileSettings.EndOfLineSeparator.GetString();
                // The using declaration disposes the writer when the method exits, including the
                // early return on cancellation. Lines already written stay in the file.
                using var sw = new StreamWriter(FilePath, false, encoding);
                // The same row list is handed to the header so its month columns match the data.
                var header = GetHeader(rows);
                if (header != null)
                {
                    sw.Write(header);
                    sw.Write(eol);
                }

                foreach (var d in rows)
                {
                    sw.Write(GetLine(d));
                    sw.Write(eol);

                    // Cancellation is checked only after a row and its separator are written. A
                    // cancelled export therefore ends on a complete line, and it is reported
                    // through e.Cancel without writing a footer.
                    if (!Worker.CancellationPending) continue;
                    e.Cancel = true;
                    return;
                }

                // GetFooter here always returns null, so this block writes nothing for this
                // export.
                header = GetFooter(rows);
                if (header != null)
                {
                    sw.Write(header);
                    sw.Write(eol);
                }
            }
            catch (Exception exception)
            {
                // Errors are logged to the console and rethrown so the worker reports the failure.
                Console.WriteLine(exception);
                throw;
            }
        }

        /// <summary>
        /// Resolves the visible columns again for every row, with the same fallback chain as
        /// GetHeader. It then sends the row to the builder for the panel type. A row that is not of
        /// the expected type becomes null through the "as" cast. Any exception inside a builder is
        /// caught, and the row then comes out as an empty string. WorkerDoWork still writes an
        /// end-of-line after that empty string, so the file gets a blank line.
        /// </summary>
        protected override string GetLine(object obj)
        {
            try
            {
                var line = "";
                var visibleColumns = _headersService?.GetVisibleColumns(_exportTemplateSettings) ?? _exportTemplateSettings.Columns ?? new string[0];

                switch (_panelType)
                {
                    case PanelType.WatermeterPanel:
                        return GetWaterMeterLine(obj as DataWatermeterRead, visibleColumns.ToList());

                    case PanelType.HeatmeterPanel:
                        return GetHeatMeterLine(obj as DataHeatmeterRead, visibleColumns.ToList());

                    case PanelType.HeatdivisorsPanel:
                        return GetHeatDivisorLine(obj as DataHeatdivisorRead, visibleColumns.ToList());

                    case PanelType.GasmeterPanel:
                        return GetGasMeterLine(obj as DataGasmeterRead, visibleColumns.ToList());

                    case PanelType.WatermeterMonthlyReport:
                        return GetWaterMeterReportLine(obj as DataWatermeterRead, visibleColumns.ToList());

                    // An unknown panel type yields an empty line here. GetDataRows, though,
                    // already throws for such types before lines are requested.
                    default: return line;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return "";
            }
        }

        /// <summary>
        /// This export has no footer; returning null tells WorkerDoWork to skip it.
        /// </summary>
        protected override string GetFooter(IEnumerable<object> objects)
        {
            return null;
        }
        /// <summary>
        /// Joins the values into one line. A text qualifier wraps every value, and the column
        /// separator goes between qualified values. With qualifier " and separator ; the values a,
        /// b become "a";"b": the opening qualifier, then a, then the pair ";" before b, then the
        /// closing qualifier. An empty array still yields two qualifiers. A null value adds
        /// nothing, so its field is empty between the qualifiers. Values are appended exactly as
        /// given.
        /// </summary>
        private string FormatCsvLine(string[] columnValues)
        {
            var line = new StringBuilder();

            var format = _exportTemplateSettings.Format;

            line.Append(format.TextQualifier);
            // The first value is written without a leading separator; every later value is
            // preceded by closing qualifier, separator and opening qualifier.
            if (columnValues.Length > 0)
            {
                line.Append(columnValues[0]);
            }

            for (var i = 1; i < columnValues.Length; i++)
            {
                line.Append(format.TextQualifier);
                line.Append(format.ColumnSeparator);
                line.Append(format.TextQualifier);
                var value = columnValues[i];
                line.Append(value);
            }

            line.Append(format.TextQualifier);

            return line.ToString();
        }

        /// <summary>
        /// Fills one output slot per visible column by matching the column key to a gas-meter
        /// field, then formats the slots as a line. A key with no matching case leaves its slot
        /// null, which comes out as an empty quoted field, so the column count always equals the
        /// header's. An empty column list gives an empty string, not a pair of qualifiers.
        /// </summary>
        private string GetGasMeterLine(DataGasmeterRead dataGasmeterRead, List<string> visibleColumns)
        {
            if (visibleColumns.Count == 0)
            {
                return string.Empty;
            }

            var output = new string[visibleColumns.Count];

            for (var i = 0; i < visibleColumns.Count; i++)
            {
                var header = visibleColumns[i];
                switch (header)
                {
                    case "MeasurementPointName":
                        output[i] = dataGasmeterRead.Name;
                        break;

                    case "Group":
                        output[i] = dataGasmeterRead.Group;
                        break;

                    case "Building":
                        output[i] = dataGasmeterRead.Building;
                        break;

                    case "Staircase":
                        output[i] = dataGasmeterRead.Staircase;
                        break;

                    case "Local":
                        output[i] = dataGasmeterRead.Local;
                        break;

                    case "Owner":
                        output[i] = dataGasmeterRead.Owner;
                        break;

                    case "Location":
                        output[i] = dataGasmeterRead.Location;
                        break;

                    case "Note":
                        output[i] = dataGasmeterRead.Note;
                        break;

                    case "DeviceTypeName":
                        output[i] = dataGasmeterRead.DeviceType;
                        break;

                    case "RadioNumber":
                        // RadioNumber is the only field converted here with ToString; every other
                        // field is already a string formatted by the export helper.
                        output[i] = dataGasmeterRead.RadioNumber.ToString();
                        break;

                    case "ReadTypeName":
                        output[i] = dataGasmeterRead.ReadType;
                        break;

                    case "MeasuredDate":
                        output[i] = dataGasmeterRead.ReadDate;
                        break;

                    case "Volume":
                        output[i] = dataGasmeterRead.Volume;
                        break;

                    case "VolumeCorrected":
                        output[i] = dataGasmeterRead.CorrectedVolume;
                        break;

                    // Both energy keys read the same field, so a template may use either name.
                    case "Energy":
                    case "EnergyWithUnit":
                        output[i] = dataGasmeterRead.Energy;
                        break;

                    case "VolumeTariff1":
                        output[i] = dataGasmeterRead.Volume1;
                        break;

                    case "VolumeTariff2":
                        output[i] = dataGasmeterRead.Volume2;
                        break;

                    case "Alarms":
                        output[i] = dataGasmeterRead.Alarms;
                        break;

                }

            }

            return FormatCsvLine(output);
        }

        /// <summary>
        /// Same slot-per-column scheme as the gas meter line, over the heat divisor fields. These
        /// include the accounting period values, the previous-period values and the seal removal
        /// time. Unmatched keys give empty fields, and an empty column list gives an empty string.
        /// </summary>
        private string GetHeatDivisorLine(DataHeatdivisorRead dataHeatdivisorRead, List<string> visibleColumns)
        {
            if (visibleColumns.Count == 0)
            {
                return string.Empty;
            }

            var output = new string[visibleColumns.Count];

            for (var i = 0; i < visibleColumns.Count; i++)
            {
                var header = visibleColumns[i];
                switch (header)
                {
                    case "MeasurementPointName":
                        output[i] = dataHeatdivisorRead.Name;
                        break;

                    case "Group":
                        output[i] = dataHeatdivisorRead.Group;
                        break;

                    case "Building":
                        output[i] = dataHeatdivisorRead.Building;
                        break;

                    case "Staircase":
                        output[i] = dataHeatdivisorRead.Staircase;
                        break;

                    case "Local":
                        output[i] = dataHeatdivisorRead.Local;
                        break;

                    case "Owner":
                        output[i] = dataHeatdivisorRead.Owner;
                        break;

                    case "Location":
                        output[i] = dataHeatdivisorRead.Location;
                        break;

                    case "Note":
                        output[i] = dataHeatdivisorRead.Note;
                        break;

                    case "DeviceTypeName":
                        output[i] = dataHeatdivisorRead.DeviceType;
                        break;

                    case "RadioNumber":
                        output[i] = dataHeatdivisorRead.RadioNumber.ToString();
                        break;

                    case "ReadTypeName":
                        output[i] = dataHeatdivisorRead.ReadType;
                        break;

                    case "MeasuredDate":
                        output[i] = dataHeatdivisorRead.ReadDate;
                        break;

                    case "Indication":
                        output[i] = dataHeatdivisorRead.Indication;
                        break;

                    case "AccountingPeriodStartDate":
                        output[i] = dataHeatdivisorRead.AccountingPeriodStartDate;
                        break;

                    case "AverageCurrentTemperature":
                        output[i] = dataHeatdivisorRead.AverageCurrentTemperature;
                        break;

                    case "AccountingPeriodTypeName":
                        output[i] = dataHeatdivisorRead.AccountingPeriodType;
                        break;

                    case "PreviousAccountingPeriodIndication":
                        output[i] = dataHeatdivisorRead.PreviousAccountingPeriodIndication;
                        break;

                    case "PreviousAccountingPeriodAverageTemperature":
                        output[i] = dataHeatdivisorRead.PreviousAccountingPeriodAverageTemperature;
                        break;

                    case "SealRemovalDateTime":
                        output[i] = dataHeatdivisorRead.SealRemovalDateTime;
                        break;

                    case "Alarms":
                        output[i] = dataHeatdivisorRead.Alarms;
                        break;

                }

            }

            return FormatCsvLine(output);
        }


        /// <summary>
        /// Same slot-per-column scheme for heat meters. Here "Unit" maps to the energy unit, and
        /// "HeatMeterReadTypeName" maps to the measurement kind rather than the read type.
        /// Unmatched keys stay empty, and an empty column list gives an empty string.
        /// </summary>
        private string GetHeatMeterLine(DataHeatmeterRead dataHeatmeterRead, List<string> visibleColumns)
        {
            if (visibleColumns.Count == 0)
            {
                return string.Empty;
            }

            var output = new string[visibleColumns.Count];

            for (var i = 0; i < visibleColumns.Count; i++)
            {
                var header = visibleColumns[i];
                switch (header)
                {
                    case "MeasurementPointName":
                        output[i] = dataHeatmeterRead.Name;
                        break;

                    case "Group":
                        output[i] = dataHeatmeterRead.Group;
                        break;

                    case "Building":
                        output[i] = dataHeatmeterRead.Building;
                        break;

                    case "Staircase":
                        output[i] = dataHeatmeterRead.Staircase;
                        break;

                    case "Local":
                        output[i] = dataHeatmeterRead.Local;
                        break;

                    case "Owner":
                        output[i] = dataHeatmeterRead.Owner;
                        break;

                    case "Location":
                        output[i] = dataHeatmeterRead.Location;
                        break;

                    case "Note":
                        output[i] = dataHeatmeterRead.Note;
                        break;

                    case "DeviceTypeName":
                        output[i] = dataHeatmeterRead.DeviceType;
                        break;

                    case "RadioNumber":
                        output[i] = dataHeatmeterRead.RadioNumber.ToString();
                        break;

                    case "ReadTypeName":
                        output[i] = dataHeatmeterRead.ReadType;
                        break;

                    case "HeatMeterReadTypeName":
                        output[i] = dataHeatmeterRead.MeasurementKind;
                        break;

                    case "MeasuredDate":
                        output[i] = dataHeatmeterRead.ReadDate;
                        break;

                    case "Volume":
                        output[i] = dataHeatmeterRead.Volume;
                        break;

                    case "Energy":
                        output[i] = dataHeatmeterRead.Energy;
                        break;

                    case "Unit":
                        output[i] = dataHeatmeterRead.EnergyUnit;
                        break;

                    case "FlowTemperature":
                        output[i] = dataHeatmeterRead.FlowTemperature;
                        break;

                    case "ReturnTemperature":
                        output[i] = dataHeatmeterRead.ReaturnTemperature;
                        break;

                    case "Volume1":
                        output[i] = dataHeatmeterRead.Volume1;
                        break;

                    case "Volume2":
                        output[i] = dataHeatmeterRead.Volume2;
                        break;

                    case "Flow":
                        output[i] = dataHeatmeterRead.Flow;
                        break;

                    case "ClientNumber":
                        output[i] = dataHeatmeterRead.ClientNumber;
                        break;

                    case "ManufacturerNumber":
                        output[i] = dataHeatmeterRead.ManufacturerNumber;
                        break;

                    case "Alarms":
                        output[i] = dataHeatmeterRead.Alarms;
                        break;

                }

            }

            return FormatCsvLine(output);
        }

        /// <summary>
        /// Same slot-per-column scheme for the water meter panel. This is the only panel with
        /// medium type, meter number and reverse volume. Unmatched keys stay empty, and an empty
        /// column list gives an empty string.
        /// </summary>
        private string GetWaterMeterLine(DataWatermeterRead dataWatermeterRead, List<string> visibleColumns)
        {
            if (visibleColumns.Count == 0)
            {
                return string.Empty;
            }

            var output = new string[visibleColumns.Count];

            for (var i = 0; i < visibleColumns.Count; i++)
            {
                var header = visibleColumns[i];
                switch (header)
                {
                    case "MeasurementPointName":
                        output[i] = dataWatermeterRead.Name;
                        break;

                    case "Group":
                        output[i] = dataWatermeterRead.Group;
                        break;

                    case "Building":
                        output[i] = dataWatermeterRead.Building;
                        break;

                    case "Staircase":
                        output[i] = dataWatermeterRead.Staircase;
                        break;

                    case "Local":
                        output[i] = dataWatermeterRead.Local;
                        break;

                    case "Owner":
                        output[i] = dataWatermeterRead.Owner;
                        break;

                    case "Location":
                        output[i] = dataWatermeterRead.Location;
                        break;

                    case "Note":
                        output[i] = dataWatermeterRead.Note;
                        break;

                    case "MeasuredValueName":
                        output[i] = dataWatermeterRead.MediumType;
                        break;

                    case "DeviceTypeName":
                        output[i] = dataWatermeterRead.DeviceType;
                        break;

                    case "RadioNumber":
                        output[i] = dataWatermeterRead.RadioNumber.ToString();
                        break;

                    case "ReadTypeName":
                        output[i] = dataWatermeterRead.ReadType;
                        break;

                    case "MeasuredDate":
                        output[i] = dataWatermeterRead.ReadDate;
                        break;

                    case "WatermeterNumber":
                        output[i] = dataWatermeterRead.MeterNumber;
                        break;

                    case "Volume":
                        output[i] = dataWatermeterRead.Volume;
                        break;
                    case "ReverseVolume":
                        output[i] = dataWatermeterRead.ReverseVolume;
                        break;

                    case "Alarms":
                        output[i] = dataWatermeterRead.Alarms;
                        break;

                }

            }

            return FormatCsvLine(output);

        }


        /// <summary>
        /// Builds a monthly report line: the fixed columns first, then every value of read.Volumes
        /// in array order. The output array is sized for both. For example, 4 visible columns and 3
        /// volumes give 7 fields, with the volumes in slots 4 to 6. An empty column list returns an
        /// empty string before Volumes is read, so no volumes are written in that case.
        /// </summary>
        private string GetWaterMeterReportLine(DataWatermeterRead read, List<string> visibleColumns)
        {
            if (visibleColumns.Count == 0)
            {
                return string.Empty;
            }

            // Volumes must not be null here. If it is, the exception is caught by GetLine and the
            // row becomes an empty line.
            var output = new string[visibleColumns.Count + read.Volumes.Length];

            for (int i = 0; i < visibleColumns.Count; i++)
            {
                var header = visibleColumns[i];
                switch (header)
                {
                    case "MeasurementPointName":
                        output[i] = read.Name;
                        break;

                    case "Group":
                        output[i] = read.Group;
                        break;

                    case "Building":
                        output[i] = read.Building;
                        break;

                    case "Staircase":
                        output[i] = read.Staircase;
                        break;

                    case "Local":
                        output[i] = read.Local;
                        break;

                    case "Owner":
                        output[i] = read.Owner;
                        break;

                    case "Location":
                        output[i] = read.Location;
                        break;

                    case "Note":
                        output[i] = read.Note;
                        break;

                    case "MeasuredValueName":
                        output[i] = read.MediumType;
                        break;

                    case "DeviceTypeName":
                        output[i] = read.DeviceType;
                        break;

                    case "RadioNumber":
                        output[i] = read.RadioNumber.ToString();
                        break;

                    case "ReadTypeName":
                        output[i] = read.ReadType;
                        break;

                    case "MeasuredDate":
                        output[i] = read.ReadDate;
                        break;

                    case "WatermeterNumber":
                        output[i] = read.MeterNumber;
                        break;

                    case "Volume":
                        output[i] = read.Volume;
                        break;
                    case "ReverseVolume":
                        output[i] = read.ReverseVolume;
                        break;

                    case "Alarms":
                        output[i] = read.Alarms;
                        break;

                }

            }

            // Volumes start right after the last fixed column, matching the position where
            // GetHeader appends the month cells.
            var index = visibleColumns.Count;
            foreach (var volume in read.Volumes.ToList())
            {
                output[index++] = volume;
            }

            // All fields, fixed and monthly, are quoted and separated the same way as the header.
            return FormatCsvLine(output);
        }
    }
}
