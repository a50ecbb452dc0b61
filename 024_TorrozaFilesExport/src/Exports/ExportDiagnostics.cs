/*
 * Writes diagnostic reads to a semicolon-separated CSV file, encoded with the ANSI code page of
 * the UI culture. GetDataRows keeps only the diagnostic views among Reads and turns each one into
 * a DataDiagnosticRead through GetDataDiagnosticRead, which formats every value as text.
 * GetHeader, GetLine and GetFooter then give ExportBase the column names, one line per row object
 * and no footer. The column order in GetHeader and GetLine must match, because the two are built
 * separately.
 */
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Converters;
using Torroza.Files.Export.OutputDatas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Files.Export.Exports
{
    /// <inheritdoc cref="ExportBase"/>
    internal class ExportDiagnostics : ExportBase
    {
        /// <summary>
        /// A new empty array is returned on each access, so this export declares no supported
        /// measured values.
        /// </summary>
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new MeasuredValue[0];

        /// <summary>
        /// Filtr pro dialog na ukládání souboru
        /// </summary>
        public static string FileFilter => $"{LanguageManager.Current.GetString("Diagnostic", false)}|*.csv";

        /// <summary>
        /// The encoding comes from the ANSI code page of LanguageManager.UiCulture, so the file's
        /// byte encoding follows the UI language.
        /// </summary>
        public ExportDiagnostics(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, System.Text.Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }
        /// <summary>
        /// Same as the other constructor, but passes a caller-supplied header, which GetHeader uses
        /// in place of the generated one when it is not empty.
        /// </summary>
        public ExportDiagnostics(string filePath, Model database, string header, IEnumerable<IViewRead> reads) : base(filePath, System.Text.Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, header, reads) { }

        /// <inheritdoc />
        protected override List<object> GetDataRows()
        {
            // Fails early with a localized message when no database model was supplied, before any
            // row is built.
            if (Database == null) throw new InvalidOperationException(LanguageManager.Current.GetString("DataContextIsNull", false));

            List<DataDiagnosticRead> data = new List<DataDiagnosticRead>();


            // Both converters are created once and shared by every read in the loop.
            ReadTypeToStringConverter readConverter = new ReadTypeToStringConverter();
            DateTimeToStringConverter dateTimeConverter = new DateTimeToStringConverter();

            // OfType drops reads of other view types and null entries, so non-diagnostic reads
            // produce no line.
            foreach (ViewDiagnosticRead read in Reads.OfType<ViewDiagnosticRead>())
            {
                DataDiagnosticRead dataRead = GetDataDiagnosticRead(read, readConverter, dateTimeConverter);
                // A null result from the mapper is skipped, so the row count can be lower than the
                // number of diagnostic reads.
                if (dataRead != null) data.Add(dataRead);
            }

            // Each row is upcast to object to fit the base class's list type, and the input order
            // is kept.
            return data.Select(e => e as object).ToList();
        }

        /// <inheritdoc />
        protected override string GetHeader(IEnumerable<object> objects)
        {
            // There are 21 localized column titles, in the same order as the fields written by
            // GetLine. Reordering one list without the other misaligns the columns.
            string generatedHeader = $"{LanguageManager.Current.GetString("MeasurementPointName", false)};" +
                                     $"{LanguageManager.Current.GetString("Group", false)};" +
                                     $"{LanguageManager.Current.GetString("Building", false)};" +
                                     $"{LanguageManager.Current.GetString("Staircase", false)};" +
                                     $"{LanguageManager.Current.GetString("Local", false)};" +
                                     $"{LanguageManager.Current.GetString("Owner", false)};" +
                                     $"{LanguageManager.Current.GetString("Location", false)};" +
                                     $"{LanguageManager.Current.GetString("Note", false)};" +
                                     $"{LanguageManager.Current.GetString("DeviceType", false)};" +
                                     $"{LanguageManager.Current.GetString("RadioNumber", false)};" +
                                     $"{LanguageManager.Current.GetString("ReadKind", false)};" +
                                     $"{LanguageManager.Current.GetString("MeasuremenDate", false)};" +
                                     $"{LanguageManager.Current.GetString("RemainingWorkTime", false)};" +
                                     $"{LanguageManager.Current.GetString("DeviceDate", false)};" +
                                     $"{LanguageManager.Current.GetString("ManufacturerCode", false)};" +
                                     $"{LanguageManager.Current.GetString("Afc", false)};" +
                                     $"{LanguageManager.Current.GetString("Rssi", false)};" +
                                     $"{LanguageManager.Current.GetString("BatteryVoltage", false)};" +
                                     $"{LanguageManager.Current.GetString("BatteryWorkTime", false)};" +
                                     $"{LanguageManager.Current.GetString("ExternalTemperature", false)};" +
                                     $"{LanguageManager.Current.GetString("ErrorCode", false)}";

            // A non-empty Header passed to the constructor wins. The objects argument is not used
            // to build the header.
            return string.IsNullOrEmpty(Header) ? generatedHeader : Header;
        }

        /// <inheritdoc />
        protected override string GetLine(object oneObject)
        {
            // Only DataDiagnosticRead rows, which are what GetDataRows produces, can be written.
            if (oneObject is DataDiagnosticRead e)
            {
                // Values are joined as they are, with no quoting. A null property interpolates as
                // empty text, and each line ends with a semicolon after ErrorCode.
                string generatedLine = $"{e.Name};" +
                                       $"{e.Group};" +
                                       $"{e.Building};" +
                                       $"{e.Staircase};" +
                                       $"{e.Local};" +
                                       $"{e.Owner};" +
                                       $"{e.Location};" +
                                       $"{e.Note};" +
                                       $"{e.DeviceType};" +
                                       $"{e.RadioNumber};" +
                                       $"{e.ReadType};" +
                                       $"{e.ReadDate};" +
                                       $"{e.BatteryTimeLeft};" +
                                       $"{e.DeviceDate};" +
                                       $"{e.ManufacturerCode};" +
                                       $"{e.Afc};" +
                                       $"{e.Rssi};" +
                                       $"{e.BatteryVoltage};" +
                                       $"{e.BatteryWorkTime};" +
                                       $"{e.ExternalTemperature};" +
                                       $"{e.ErrorCode};";

                return generatedLine;
            }
            else
            {
                // Any other object, null included, raises ArgumentNullException.
                throw new ArgumentNullException(nameof(oneObject), "IvalidReadObject");
            }
        }

        /// <inheritdoc />
        protected override string GetFooter(IEnumerable<object> objects) => null;

        /// <summary>
        /// Builds one export row from a diagnostic view, turning every value into display text
        /// except RadioNumber.
        /// </summary>
        private static DataDiagnosticRead GetDataDiagnosticRead(ViewDiagnosticRead read,
            System.Windows.Data.IValueConverter readTypeConverter, DateTimeToStringConverter dateTimeConverter)
        {
            // The implicit assignments show that ViewDiagnosticRead implements both IViewAddress
            // and IViewMeasurementPoint. Both variables refer to the same object as read.
            IViewAddress address = read;
            IViewMeasurementPoint device = read;

            // A reference conversion yields null only when read itself is null. The loop's OfType
            // filter already removes nulls.
            if (address != null)
            {
                // Missing nullable values become empty strings. Afc uses "F3" and the current
                // culture, so 1.5 gives "1.500", or "1,500" where the culture uses a decimal
                // comma. BatteryVoltage and ExternalTemperature use "F2", so 3.6 gives "3.60".
                // ErrorCode uses "X0", the shortest uppercase hex form, so 255 gives "FF". The
                // read type is converted with the current culture, while dates are passed a null
                // culture. Building, Staircase and Local fall back to empty text, while Owner,
                // Location and Note are copied as they are.
                DataDiagnosticRead newDiagnostic = new DataDiagnosticRead()
                {
                    Group = address.Group,

                    Name = device.MeasurementPointName,
                    DeviceType = device.DeviceTypeName,
                    ReadType = (string)readTypeConverter.Convert(read.ReadType, typeof(string), null,
                        System.Globalization.CultureInfo.CurrentCulture),

                    Building = address.Building ?? "",
                    Staircase = address.Staircase ?? string.Empty,
                    Local = address.Local ?? string.Empty,
                    Owner = device.Owner,
                    Location = device.Location,
                    Note = device.Note,

                    RadioNumber = (uint)device.RadioNumber,
                    ReadDate = (string)dateTimeConverter.Convert(read.MeasuredDate, typeof(string), null, null),
                    BatteryTimeLeft = read.BatteryTimeLeft.ToString(),
                    DeviceDate = read.DeviceDate != null
                        ? (string)dateTimeConverter.Convert(read.DeviceDate.Value, typeof(string), null, null)
                        : string.Empty,
                    ManufacturerCode = read.ManufacturerCode,
                    Afc = read.Afc != null ? read.Afc.Value.ToString("F3", System.Globalization.CultureInfo.CurrentCulture) : string.Empty,
                    Rssi = read.Rssi.ToString(),
                    BatteryVoltage =
                        read.BatteryVoltage != null
                            ? read.BatteryVoltage.Value.ToString("F2", System.Globalization.CultureInfo.CurrentCulture)
                            : string.Empty,
                    BatteryWorkTime = read.BatteryWorkTime.ToString(),
                    ExternalTemperature =
                        read.ExternalTemperature != null
                            ? read.ExternalTemperature.Value.ToString("F2",
                                System.Globalization.CultureInfo.CurrentCulture)
                            : string.Empty,
                    ErrorCode = read.ErrorCode != null
                        ? read.ErrorCode.Value.ToString("X0", System.Globalization.CultureInfo.CurrentCulture)
                        : string.Empty
                };
                return newDiagnostic;
            }
            else
            {
                // Reached only for a null read. The caller then skips the row.
                return null;
            }
        }
    }
}
