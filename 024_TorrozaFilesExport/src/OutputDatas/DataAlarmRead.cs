/*
 * Flat record of one alarm read for export: alarm details, with duration, volume and first and
 * last occurrence held as preformatted text, followed by the device's location and identification
 * fields. Count and IsStored are nullable so an alarm can leave them unset.
 */
using Torroza.Database.Local.Views;

namespace Torroza.Files.Export.OutputDatas
{
    // ReSharper disable once InconsistentNaming
    public class DataAlarmRead : IExportData
    {
        public string AlarmTypeName { get; set; }
        public string Duration { get; set; }
        public int? Count { get; set; }
        public string Volume { get; set; }
        public string FirstOcurence { get; set; }
        public string LastOcurence { get; set; }
        public string IsActiveString { get; set; }
        public bool? IsStored { get; set; }
        public string Address { get; set; }
        public string Building { get; set; }
        public string DeviceType { get; set; }
        public string Group { get; set; }
        public string Local { get; set; }
        public string Location { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public int OrderNumber { get; set; }
        public string Owner { get; set; }
        public uint RadioNumber { get; set; }
        public string ReadDate { get; set; }
        public string ReadType { get; set; }
        public string Staircase { get; set; }
    }
}
