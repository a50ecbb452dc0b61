/*
 * Tests of the reads-panel CSV exports. Each export is run on view rows filled in memory, the test
 * waits for its Completed event, and the written file is compared line by line or byte by byte.
 * Template-based exports first store a template for a panel type through
 * TemplateExportStrategyFactory, and the export for that panel then writes the file that template
 * describes. Each test gets its own directory and Model, both removed in Dispose. WpfConverters is
 * hooked in when the test module loads, before any export can reach a value converter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using Torroza.Assets.Settings;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Exports;
using Torroza.Files.Export.Exports.TemplateBased;
using Torroza.Files.Export.Exports.TemplateBased.Settings;
using Torroza.Files.Export.Exports.TemplateBased.Settings.Export;
using Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings;
using Torroza.Models.Reads;
using Xunit;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The language recognises ModuleInitializer by its full name, so declaring it in this
    /// namespace lets Register run when the module loads even where the class library has no such
    /// type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Torroza.Tests
{
    /// <summary>
    /// Mono has no WPF: the exports' value converters implement PresentationFramework's IValueConverter, which this
    /// hands to Mono as an interface it builds when the assembly is asked for. It is registered as the test
    /// assembly loads, before any test can touch a converter (Mono keeps a type that failed to load as failed).
    /// </summary>
    internal static class WpfConverters
    {
        /// <summary>
        /// Kept after the first request so every later request gets the same assembly; building it
        /// again would produce a second, distinct interface type.
        /// </summary>
        private static Assembly _assembly;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() => AppDomain.CurrentDomain.AssemblyResolve += (s, a) =>
        {
            // Returning null for any other assembly leaves those requests to the runtime's normal
            // resolution.
            if (!a.Name.StartsWith("PresentationFramework,")) return null;
            if (_assembly != null) return _assembly;
            // Written to a file and loaded from it: Mono's JIT now and then aborts on a type from an in-memory assembly.
            var dir = Path.Combine(Path.GetTempPath(), "torroza-wpf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Save-only access means the assembly is written to disk and then loaded from the
            // file, not used straight from memory.
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Save, dir);
            // The namespace and name match WPF's interface, so the converters' references to
            // System.Windows.Data.IValueConverter bind to this type.
            var type = builder.DefineDynamicModule("PresentationFramework.dll", "PresentationFramework.dll").DefineType("System.Windows.Data.IValueConverter", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
            // Both methods get IValueConverter's signature (value, target type, parameter,
            // culture) and return object, so classes implementing the interface find matching
            // slots.
            foreach (var name in new[] { "Convert", "ConvertBack" })
                type.DefineMethod(name, MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    typeof(object), new[] { typeof(object), typeof(Type), typeof(object), typeof(CultureInfo) });
            // The type must be completed before the assembly can be saved.
            type.CreateType();
            builder.Save("PresentationFramework.dll");
            return _assembly = Assembly.LoadFrom(Path.Combine(dir, "PresentationFramework.dll"));
        };
    }

    // The import and export tests save program settings and open SQLite files: they run with the other settings tests.
    [Collection("Settings")]
    public class ExportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "torroza-export-" + Guid.NewGuid().ToString("N"));
        private readonly Model _model;

        public ExportTests()
        {
            // Program setup runs before the directory and Model are made for the test.
            DesktopProgram.Use();
            Directory.CreateDirectory(_dir);
            _model = new Model(_dir);
        }

        public void Dispose()
        {
            // The model is disposed before the directory goes, so its files are closed when they
            // are deleted.
            _model.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Run returns before the export finishes. The method waits up to 20 seconds for Completed
        /// and fails if it times out or an error is reported. It then reads the file, with
        /// Encoding.Default unless told otherwise, and splits on CRLF or LF. A file ending in a
        /// newline therefore gives an empty last element.
        /// </summary>
        internal static string[] RunExport(ExportBase export, string file, Encoding encoding = null)
        {
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                // The handler is attached before Run, so an export that completes at once is not
                // missed.
                export.Completed += (s, e) => { error = e.Error; done.Set(); };
                export.Run();
                Assert.True(done.Wait(20000));
                Assert.Null(error);
            }
            return System.IO.File.ReadAllText(file, encoding ?? Encoding.Default).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// Every row gets the same common columns, so the expected lines can share them. A Logged
        /// read type shows up as "Logged" in the output.
        /// </summary>
        private static T Row<T>(T view) where T : IViewRead
        {
            view.MeasurementPointName = "P1"; view.Group = "G"; view.Building = "B1"; view.Local = "7"; view.RadioNumber = 1234;
            view.DeviceTypeName = "AT-WMBUS-01"; view.MeasuredDate = new DateTime(2024, 3, 1, 10, 0, 0); view.ReadTypeId = (int)ReadTypes.Logged;
            return view;
        }

        private string File(string name) => Path.Combine(_dir, name);

        /// <summary>
        /// Formats with the configured export decimal places in the current culture; with 3 places,
        /// 12.345 gives "12.345".
        /// </summary>
        private static string Volume(decimal value) => value.ToString("F" + SettingsManager.Current.GetSetting(Types.ExportVolumeDecimalPlaces));

        [Fact]
        public void ReadsOfEachPanelKindAreWrittenOneLinePerReadOfItsKind()
        {
            var water = Row(new ViewWaterMeterRead { Volume = 12.345m, WatermeterNumber = "W-1", MeasuredValueId = (int)AT.Models.Devices.MeasuredValue.ColdWaterVolume });
            var gas = Row(new ViewGasMeterRead { Volume = 3.5m, VolumeTariff2 = 1m });
            var heat = Row(new ViewHeatMeterRead { Energy = 2.5m, ClientNumber = 42 });
            var divisor = Row(new ViewHeatDivisorRead { Indication = 77, AverageCurrentTemperature = 21.5 });
            var alarm = Row(new ViewAlarmRead { Count = 2, DurationTotalSeconds = 90 });
            var diagnostic = Row(new ViewDiagnosticRead { Rssi = -70, ErrorCode = 255 });
            // One row of each kind goes to every export, and each export must keep only the rows
            // of its own kind.
            var reads = new IViewRead[] { water, gas, heat, divisor, alarm, diagnostic };

            var lines = RunExport(new ExportWatermeterReads(File("w.csv"), _model, "H", reads), File("w.csv"));
            var fields = lines[1].Split(';');
            // Header "H", then exactly one data line and the empty element after the final
            // newline: only the water row of the six is written.
            Assert.Equal(new[] { "H", "" }, new[] { lines[0], lines[2] });
            var medium = Torroza.Assets.Languages.LanguageManager.Current.GetString("ColdWaterShortCut");
            var date = water.MeasuredDate.ToString((string)SettingsManager.Current.GetSetting(Types.ExportDateFormat), CultureInfo.InvariantCulture);
            // Seventeen fields. Columns these rows have no value for are empty, and the medium is
            // the localized cold water shortcut matching the row's MeasuredValueId.
            Assert.Equal(new[] { "P1", "G", "B1", "", "7", "", "", "", medium, "AT-WMBUS-01", "1234", "W-1", "Logged", date, Volume(12.345m), "", "" }, fields);
            Assert.Equal(Volume(3.5m), RunExport(new ExportGasmeterReads(File("g.csv"), _model, reads), File("g.csv"))[1].Split(';')[12]);
            Assert.Equal(Volume(2.5m), RunExport(new ExportHeatmeterReads(File("h.csv"), _model, reads), File("h.csv"))[1].Split(';')[14]);
            Assert.Equal("77", RunExport(new ExportHeatdivisorReads(File("d.csv"), _model, reads), File("d.csv"))[1].Split(';')[12]);
            // A duration of 90 seconds is written as 00:01:30, followed by the count 2.
            Assert.Equal(new[] { "00:01:30", "2" }, RunExport(new ExportAlarms(File("a.csv"), _model, reads), File("a.csv"))[1].Split(';').Skip(1).Take(2));
            var diagnostics = RunExport(new ExportDiagnostics(File("x.csv"), _model, reads), File("x.csv"));
            // Error code 255 is written as the hex FF, and only the diagnostic row produces a
            // line, hence 3 elements.
            Assert.Equal(new[] { "-70", "FF" }, new[] { diagnostics[1].Split(';')[16], diagnostics[1].Split(';')[20] });
            Assert.Equal(3, diagnostics.Length);

            var selected = new ExportSelectedColumnsInPanel(File("s.csv"), _model, new IViewRead[] { water }, PanelType.WatermeterPanel);
            // The handler stands in for the panel: each entry maps a property name to the title
            // used in the header, in the given column order.
            selected.GetVisibleColumnsFromPanel += p => new Dictionary<string, string> { { "RadioNumber", "Radio" }, { "WatermeterNumber", "Meter" } };
            Assert.Equal(new[] { "Radio;Meter", "1234;W-1", "" }, RunExport(selected, File("s.csv")));
        }

        [Fact]
        public void TemplateBasedExportWritesTheTemplatesColumnsEncodingAndLineEnding()
        {
            var template = new ExportTemplateSettings
            {
                Columns = new[] { "MeasurementPointName", "Volume", "Unknown" },
                Format = new ExportTemplateFormatSettings
                {
                    ColumnSeparator = ",", TextQualifier = "'", DatetimeFormat = "yyyy", IncludeHeaderRow = true,
                    DecimalPart = new RoundSettings { Rounding = FloatPointRounding.RoundDown, NumberOfDecimalPlaces = 1, DecimalSeparator = ',' },
                    FileSettings = new ExportFileSettings { Encoding = EncodingType.Utf8WithSignature, EndOfLineSeparator = EndOfLineSeparatorType.Lf }
                }
            };
            // The template is stored for the water meter panel before the export that reads it is
            // built.
            TemplateExportStrategyFactory.GetStrategy(ExportPatternStrategy.Default, PanelType.WatermeterPanel).Export(template);
            // the title the user gave the panel's volume column heads it in the file
            var titles = (ColumnHeaderManager)ColumnHeaderManagerCollection.Current.GetManager(PanelType.WatermeterPanel);
            // the water-meter panel (WPF, not created here) gives its manager this header as it loads its columns
            if (titles["Volume"] == null) titles.AddColumn("Volume");
            titles["Volume"].CurrentValue = "Objętość";
            // The gas row does not belong to the water panel and must not appear in the file.
            var reads = new IViewRead[] { Row(new ViewWaterMeterRead { Volume = 12.39m, MeasuredValueId = (int)AT.Models.Devices.MeasuredValue.HotWaterVolume }), Row(new ViewGasMeterRead()) };

            RunExport(new ExportTemplateBasedReadsInPanel(File("t.csv"), _model, reads, PanelType.WatermeterPanel, new Torroza.ViewModels.ColumnHeadersService()), File("t.csv"));

            var bytes = System.IO.File.ReadAllBytes(File("t.csv"));
            // Utf8WithSignature puts the UTF-8 byte order mark first.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
            // 12.39 rounded down to one place gives 12,3 with a comma separator. The unknown
            // column is written as an empty qualified field, and only Volume takes the user's
            // title in the header. Lines end in LF.
            Assert.Equal("'MeasurementPointName','Objętość','Unknown'\n'P1','12,3',''\n", Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3));
        }

        [Fact]
        public void GasTemplateExportFillsTheGridsEnergyColumn()
        {
            var format = new ExportTemplateFormatSettings
            {
                ColumnSeparator = ";", TextQualifier = "", DatetimeFormat = "yyyy",
                DecimalPart = new RoundSettings { Rounding = FloatPointRounding.RoundDown, NumberOfDecimalPlaces = 1, DecimalSeparator = '.' },
                FileSettings = new ExportFileSettings { Encoding = EncodingType.Utf8, EndOfLineSeparator = EndOfLineSeparatorType.Lf }
            };
            // IncludeHeaderRow is not set in this format, and the file holds only the value line.
            TemplateExportStrategyFactory.GetStrategy(ExportPatternStrategy.Default, PanelType.GasmeterPanel).Export(new ExportTemplateSettings { Columns = new[] { "Energy" }, Format = format });
            var reads = new IViewRead[] { Row(new ViewGasMeterRead { Energy = 4.25m }) };

            RunExport(new ExportTemplateBasedReadsInPanel(File("g.csv"), _model, reads, PanelType.GasmeterPanel, new Torroza.ViewModels.ColumnHeadersService()), File("g.csv"));

            // 4.25 rounded down to one decimal place gives 4.2.
            Assert.Equal("4.2\n", System.IO.File.ReadAllText(File("g.csv")));
        }

        [Fact]
        public void TemplateExportWithoutAHeaderServiceWritesTheTemplatesColumns()
        {
            var format = new ExportTemplateFormatSettings
            {
                ColumnSeparator = ";", TextQualifier = "", DatetimeFormat = "yyyy", IncludeHeaderRow = true,
                DecimalPart = new RoundSettings { Rounding = FloatPointRounding.RoundDown, NumberOfDecimalPlaces = 1, DecimalSeparator = '.' },
                FileSettings = new ExportFileSettings { Encoding = EncodingType.Utf8, EndOfLineSeparator = EndOfLineSeparatorType.Lf }
            };
            TemplateExportStrategyFactory.GetStrategy(ExportPatternStrategy.Default, PanelType.GasmeterPanel).Export(new ExportTemplateSettings { Columns = new[] { "Energy" }, Format = format });
            var reads = new IViewRead[] { Row(new ViewGasMeterRead { Energy = 4.25m }) };

            // Without a ColumnHeadersService the header comes from the language strings, so Energy
            // is titled by LanguageManager.
            RunExport(new ExportTemplateBasedReadsInPanel(File("n.csv"), _model, reads, PanelType.GasmeterPanel), File("n.csv"));

            Assert.Equal(Torroza.Assets.Languages.LanguageManager.String("Energy") + "\n4.2\n", System.IO.File.ReadAllText(File("n.csv")));
        }

        [Fact]
        public void TemplateExportThatCannotWriteItsFileReportsTheError()
        {
            // The "gone" subdirectory is never created, so the file cannot be written.
            var export = new ExportTemplateBasedReadsInPanel(Path.Combine(_dir, "gone", "t.csv"), _model, new IViewRead[0], PanelType.GasmeterPanel, new Torroza.ViewModels.ColumnHeadersService());
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                export.Completed += (s, e) => { error = e.Error; done.Set(); };
                export.Run();
                Assert.True(done.Wait(20000));
                // The failure arrives as the Completed event's Error; Run itself returns without
                // throwing.
                Assert.NotNull(error);
            }
        }

        #region Export template window

        [Fact]
        public void SavedTemplateColumnWithoutAHeaderIsNotChosen()
        {
            var format = new ExportTemplateFormatSettings
            {
                ColumnSeparator = ";", TextQualifier = "", DatetimeFormat = "yyyy",
                DecimalPart = new RoundSettings { Rounding = FloatPointRounding.RoundDown, NumberOfDecimalPlaces = 1, DecimalSeparator = '.' },
                FileSettings = new ExportFileSettings { Encoding = EncodingType.Utf8, EndOfLineSeparator = EndOfLineSeparatorType.Lf }
            };
            // The saved template names a column the heat meter panel has no header for.
            TemplateExportStrategyFactory.GetStrategy(ExportPatternStrategy.Default, PanelType.HeatmeterPanel).Export(new ExportTemplateSettings { Columns = new[] { "NoSuchColumn" }, Format = format });

            var vm = new Torroza.Controls.Export.ExportTemplateConfiguration.ViewModels.ExportConfigurationViewModel(PanelType.HeatmeterPanel);

            // Building the view model from that template must not put a null into the chosen
            // headers.
            Assert.DoesNotContain(null, vm.ChosenHeaders);
        }

        #endregion

        [Fact]
        public void MonthlyReportAddsOneVolumeColumnPerMonthNewestFirst()
        {
            // Two month-end reads: 1 in January and 2.5 in February.
            var read = Row(new ViewWaterMeterRead { MeasuredValueId = (int)AT.Models.Devices.MeasuredValue.ColdWaterVolume, LastMonthReadsList = new List<LastReadInMonth>
                { new LastReadInMonth(new DateTime(2024, 1, 1), 1m), new LastReadInMonth(new DateTime(2024, 2, 1), 2.5m) } });

            var lines = RunExport(new MonthlyWatermeterReadsReport(File("m.csv"), _model, "H", new IViewRead[] { read }), File("m.csv"));

            // The header is the given text plus one column per month: "H" and two months give
            // three fields.
            Assert.Equal(3, lines[0].Split(';').Length);
            // The newest month comes first, so the line ends with the February volume and then the
            // January one.
            Assert.EndsWith(";" + Volume(2.5m) + ";" + Volume(1m), lines[1]);
        }
    }
}
