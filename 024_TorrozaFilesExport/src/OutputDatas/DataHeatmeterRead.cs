/*
 * Flat record of one heat meter read for export: order number, location and device identity, then
 * meter values such as volume, energy with its unit, flow and return temperatures, two further
 * volumes, flow, client and manufacturer numbers, measurement kind and alarms. Readings are held
 * as preformatted text; only OrderNumber and RadioNumber are numeric.
 */
namespace Torroza.Files.Export.OutputDatas
{
    public class DataHeatmeterRead : IExportData
    {
        public int OrderNumber { get; set; }
        public string Group { get; set; }
        public string Building { get; set; }
        public string Staircase { get; set; }
        public string Local { get; set; }
        public string Address { get; set; }
        public string Owner { get; set; }
        public string Location { get; set; }
        public string Note { get; set; }
        public string Name { get; set; }
        public string DeviceType { get; set; }
        public uint RadioNumber { get; set; }
        public string ReadDate { get; set; }
        public string ReadType { get; set; }
        public string Volume { get; set; }
        public string Energy { get; set; }
        public string EnergyUnit { get; set; }
        public string FlowTemperature { get; set; }
        public string ReaturnTemperature { get; set; }
        public string Volume1 { get; set; }
        public string Volume2 { get; set; }
        public string Flow { get; set; }
        public string ClientNumber { get; set; }
        public string Alarms { get; set; }
        public string ManufacturerNumber { get; set; }
        public string MeasurementKind { get; set; }
    }
}
