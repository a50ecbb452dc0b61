/*
 * Builds one row per measurement point in Database, not from Reads, with the address from
 * CreateAddress, the owner, radio number, converted meter type and Param1, note, device type and
 * model. Rows are written as ';'-joined lines under a fixed header. A point with no address node
 * stops the export with an exception. A point whose address has no group is left out, and
 * WarningMessage records that.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Types = AT.Models.Devices.Types;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Converters;
using Torroza.Files.Export.OutputDatas;

namespace Torroza.Files.Export.Exports
{
    /// <summary>
    ///     export of addresses structure to Torroza PC2 CSV file format (the first 12 columns of the PC3 form)
    /// </summary>
    public class ExportTorrozaPc2AddressStructure : ExportBase
    {
        public ExportTorrozaPc2AddressStructure(string filePath, Model database)
            : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, new List<IViewRead>())
        {
        }

        protected override List<object> GetDataRows()
        {
            // Thrown on the worker thread, so it reaches the caller as the Completed event's
            // e.Error.
            if (Database == null)
            {
                throw new NullReferenceException(LanguageManager.Current.GetString("DataContextIsNull"));
            }
            var rows = new List<object>();
            var deviceTypeToStringConverter = new DeviceTypeToStringConverter();
            var deviceModelToStringConverter = new DeviceModelToStringConverter();
            var measuredValueToMeterTypeConverter = new MeasuredValueToMeterTypeConverter();
            var measuredValueToParam1Converter = new MeasuredValueToParam1Converter();
            foreach (var measurementPoint in Database.MeasurementPoint)
            {
                // One point without an address node aborts the whole export, and because rows are
                // built before the file is opened, no file is written.
                var node = measurementPoint.AddressNode ?? throw new NullReferenceException(LanguageManager.Current.GetString("NoAddressForMeasurementPoint"));
                var address = CreateAddress(node);
                // MeasuredValue_Id is cast straight to MeasuredValue, so its values must line up
                // with that enum.
                var meterType = (MeasuredValue)measurementPoint.MeasuredValue_Id;
                var row = new DataTorrozaPc2AddressStructure
                {
                    Group = address?.Group?.Name ?? string.Empty,
                    Building = address?.Building?.Name ?? string.Empty,
                    Staircase = address?.Staircase?.Name ?? string.Empty,
                    Local = address?.Local?.Name ?? string.Empty,
                    Owner = node.Owner,
                    RadioNumber = (uint)measurementPoint.RadioNumber,
                    MeterType = (int)measuredValueToMeterTypeConverter.Convert(meterType, typeof(int), measurementPoint.DeviceType_Id, CultureInfo.CurrentCulture),
                    Location = measurementPoint.Location_Id,
                    Param1 = (int?)measuredValueToParam1Converter.Convert(meterType, typeof(int), null, CultureInfo.CurrentCulture),
                    Note = measurementPoint.Comments,
                    DeviceType = deviceTypeToStringConverter.Convert((Types)measurementPoint.DeviceType_Id, typeof(string), null, CultureInfo.CurrentCulture) as string,
                    DeviceModel = deviceModelToStringConverter.Convert(measurementPoint.DeviceModel_Id, typeof(string), (Types)measurementPoint.DeviceType_Id, CultureInfo.CurrentCulture) as string
                };
                // Points without a group are skipped rather than written. WarningMessage is set to
                // the same text however many are skipped, so it shows only that some were.
                if (row.Group == string.Empty)
                {
                    WarningMessage = LanguageManager.Current.GetString("SomeMeasurementPointsDontHaveGroup");
                    continue;
                }
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// The header comes from a language resource and ignores Header, which this class's
        /// constructor never sets.
        /// </summary>
        protected override string GetHeader(IEnumerable<object> objects) => LanguageManager.Current.GetString("ExportAddressStructureHeader");

        protected override string GetLine(object obj)
        {
            var e = (DataTorrozaPc2AddressStructure)obj;
            // Twelve unquoted fields joined with ';'; the header resource must list them in this
            // order.
            return $"{e.Group};{e.Building};{e.Staircase};{e.Local};{e.Owner};{e.RadioNumber};{e.MeterType};{e.Location};{e.Param1};{e.Note};{e.DeviceType};{e.DeviceModel}";
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;

        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new MeasuredValue[] { };

        public static string FileFilter => $"Torroza PC 2 - {LanguageManager.Current.GetString("InkasentPc2AddressStructure")}|*.csv";
    }
}
