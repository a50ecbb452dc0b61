/*
 * Turns every measurement point in the database into one semicolon-separated CSV row that
 * describes its address hierarchy, device and coordinates, in the ANSI code page of the UI
 * culture. GetDataRows does all the lookups and returns the rows as objects. GetLine then flattens
 * each row into a fixed sequence of columns. GetHeader supplies a localized header line, and
 * GetFooter supplies none. Points without a group are dropped and reported through WarningMessage,
 * while a point without any address node stops the export with an exception.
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
using Torroza.Files.Export.Classes;
using Torroza.Files.Export.Converters;
using Torroza.Files.Export.OutputDatas;

namespace Torroza.Files.Export.Exports
{
    /// <summary>
    ///     export of addresses structure to Torroza PC3 CSV file format
    /// </summary>
    public class ExportTorrozaPc3AddressStructure : ExportBase
    {
        /// <summary>
        ///     export to csv file of addresses structure (CSV format used in Torroza PC3)
        /// </summary>
        /// <param name="filePath">path to file, where to make export</param>
        /// <param name="database">database from which get measurement points</param>
        public ExportTorrozaPc3AddressStructure(string filePath, Model database)
            : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, new List<IViewRead>())
        {
        }

        /// <summary>
        /// Builds one DataTorrozaPc3AddressStructure per measurement point. Missing coordinates are
        /// filled from the address hierarchy, and points that resolve to an empty group are
        /// skipped.
        /// </summary>
        protected override List<object> GetDataRows()
        {
            // Records whether at least one point was skipped, so that a single warning is set
            // after the loop instead of one warning per point.
            var isAnyWithoutGroup = false;
            if (Database == null)
            {
                throw new NullReferenceException(LanguageManager.Current.GetString("DataContextIsNull"));
            }
            var addressStructureList = new List<DataTorrozaPc3AddressStructure>();
            // The converters are created once and reused for every measurement point.
            var deviceTypeToStringConverter = new DeviceTypeToStringConverter();
            var deviceModelToStringConverter = new DeviceModelToStringConverter();
            var measuredValueToMeterTypeConverter = new MeasuredValueToMeterTypeConverter();
            var measuredValueToParam1Converter = new MeasuredValueToParam1Converter();
            foreach (var measurementPoint in Database.MeasurementPoint)
            {
                var addressStructure = new DataTorrozaPc3AddressStructure();
                addressStructure.Owner = measurementPoint.AddressNode != null ? measurementPoint.AddressNode.Owner : string.Empty;
                var meterType = (MeasuredValue) measurementPoint.MeasuredValue_Id;
                addressStructure.RadioNumber = (uint) measurementPoint.RadioNumber;
                // The meter type depends on the measured value, and the converter is also given
                // the device type id as its parameter.
                addressStructure.MeterType = (int) measuredValueToMeterTypeConverter.Convert(
                    meterType, typeof(int), measurementPoint.DeviceType_Id, CultureInfo.CurrentCulture);
                addressStructure.Location = measurementPoint.Location_Id;
                addressStructure.MeaterNumber = measurementPoint.MeterNumber;
                addressStructure.Note = measurementPoint.Comments;
                addressStructure.MeasurementPointName = measurementPoint?.Name;
                addressStructure.DeviceType = deviceTypeToStringConverter.Convert(
                    (Types) measurementPoint.DeviceType_Id, typeof(string), null, CultureInfo.CurrentCulture) as string;
                addressStructure.DeviceModel = deviceModelToStringConverter.Convert(
                    measurementPoint.DeviceModel_Id, typeof(string), (Types) measurementPoint.DeviceType_Id, CultureInfo.CurrentCulture) as string;
                // MediumKind is only assigned for meter type 2; for other types it keeps whatever
                // value the data object already holds.
                if (addressStructure.MeterType == 2)
                {
                    addressStructure.MediumKind = (int) measuredValueToParam1Converter.Convert(
                        meterType, typeof(int), null, CultureInfo.CurrentCulture);
                }
                addressStructure.Latitude = measurementPoint.Latitude;
                addressStructure.Longitude = measurementPoint.Longitude;
                if (measurementPoint.AddressNode != null)
                {
                    // Every name and comment below falls back to an empty string when the resolved
                    // structure or one of its levels is null. Route is the exception and stays
                    // null when there is no route link.
                    var nodeStructure = CreateAddress(measurementPoint.AddressNode);
                    addressStructure.Group = nodeStructure?.Group?.Name ?? string.Empty;
                    addressStructure.Building = nodeStructure?.Building?.Name ?? string.Empty;
                    addressStructure.BuildingComment = nodeStructure?.Building?.Comment ?? string.Empty;
                    addressStructure.Staircase = nodeStructure?.Staircase?.Name ?? string.Empty;
                    addressStructure.StaircaseComment = nodeStructure?.Staircase?.Comment ?? string.Empty;
                    addressStructure.Local = nodeStructure?.Local?.Name ?? string.Empty;
                    addressStructure.LocalComment = nodeStructure?.Local?.Comment ?? string.Empty;
                    // Only the first route link of the building is used.
                    addressStructure.Route = nodeStructure?.Building?.RouteAddressNode?.FirstOrDefault()?.Route?.Name;
                    // The fallback runs when either coordinate of the point itself is missing. It
                    // takes both values from the most specific level (local, then staircase, then
                    // building) that has both. For example, a point with latitude 48.1 and no
                    // longitude, a local without coordinates and a staircase at (48.2, 17.1) is
                    // exported as 48.2;17.1. If no level has both values, both coordinates become
                    // null, even the one the point had.
                    if (addressStructure.Latitude == null || addressStructure.Longitude == null)
                    {
                        decimal? latitude = null,
                            longitude = null;
                        if (nodeStructure?.Local?.Latitude != null && nodeStructure.Local.Longitude != null)
                        {
                            latitude = nodeStructure.Local.Latitude;
                            longitude = nodeStructure.Local.Longitude;
                        }
                        else if (nodeStructure?.Staircase?.Latitude != null && nodeStructure.Staircase?.Longitude != null)
                        {
                            latitude = nodeStructure.Staircase.Latitude;
                            longitude = nodeStructure.Staircase.Longitude;
                        }
                        else if (nodeStructure?.Building?.Latitude != null && nodeStructure.Building?.Longitude != null)
                        {
                            latitude = nodeStructure.Building.Latitude;
                            longitude = nodeStructure.Building.Longitude;
                        }
                        addressStructure.Latitude = latitude;
                        addressStructure.Longitude = longitude;
                    }
                    // The row is already fully built at this point, but continue keeps it out of
                    // the list, so it only raises the warning flag.
                    if (addressStructure.Group == string.Empty || addressStructure.Building == null)
                    {
                        isAnyWithoutGroup = true;
                        continue;
                    }
                }
                else
                {
                    // A single point without an address node aborts the whole export instead of
                    // being skipped.
                    throw new NullReferenceException(LanguageManager.Current.GetString("NoAddressForMeasurementPoint"));
                }
                addressStructureList.Add(addressStructure);
            }
            if (isAnyWithoutGroup)
            {
                WarningMessage = LanguageManager.Current.GetString("SomeMeasurementPointsDontHaveGroup");
            }
            // The rows are boxed as objects so the base class can pass them back to GetLine one at
            // a time.
            return addressStructureList.Select(e => (object) e).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects)
        {
            // The header is a fixed localized resource string and does not depend on the exported
            // rows.
            return LanguageManager.Current.GetString("ExportAddressStructureHeaderGeo");
        }

        protected override string GetLine(object obj)
        {
            if (obj is DataTorrozaPc3AddressStructure addressStructure)
            {
                // There are twenty columns in a fixed order. Interpolation writes null values,
                // such as a missing Route or coordinate, as empty fields, and numbers are
                // formatted with the current culture.
                return $"{addressStructure.Group};{addressStructure.Building};{addressStructure.Staircase};" +
                       $"{addressStructure.Local};{addressStructure.Owner};{addressStructure.RadioNumber};{addressStructure.MeterType};{addressStructure.Location};{addressStructure.MediumKind};{addressStructure.Note};" +
                       $"{addressStructure.DeviceType};{addressStructure.DeviceModel};{addressStructure.MeaterNumber};{addressStructure.MeasurementPointName};{addressStructure.BuildingComment};{addressStructure.StaircaseComment};" +
                       $"{addressStructure.LocalComment};{addressStructure.Route};{addressStructure.Latitude};{addressStructure.Longitude}";
            }
            // Any row of a different type is rejected with an exception instead of being written.
            throw new NullReferenceException("InvalidReadObject");
        }

        protected override string GetFooter(IEnumerable<object> objects)
        {
            // The format has no closing line.
            return null;
        }
        /// <summary>
        ///     all supported measured values, which will be exported
        /// </summary>
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new MeasuredValue[]{};
        /// <summary>
        ///     filter for export save file dialog
        /// </summary>
        public static string FileFilter => $"Inkasent PC 3 - {LanguageManager.Current.GetString("ExtendedAddressStructure")}|*.csv";
    }
}
