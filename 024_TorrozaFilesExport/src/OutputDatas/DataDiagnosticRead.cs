/*
 * Flat record of one diagnostic read for export, carrying the device's location and identity
 * fields plus diagnostic values such as battery state, signal figures, external temperature and
 * error code, all held as text except the radio number. Declared internal, so only this assembly
 * can create it.
 */
namespace Torroza.Files.Export.OutputDatas
{
    internal class DataDiagnosticRead : IExportData
    {
        public string Group { get; set; }
        public string Building { get; set; }
        public string Staircase { get; set; }
        public string Local { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        public string DeviceType { get; set; }
        public string ReadType { get; set; }
        public string Location { get; set; }
        public string Note { get; set; }
        public uint RadioNumber { get; set; }
        public string ReadDate { get; set; }
        public string BatteryTimeLeft { get; set; }
        public string DeviceDate { get; set; }
        public string ManufacturerCode { get; set; }
        public string Afc { get; set; }
        public string Rssi { get; set; }
        public string BatteryVoltage { get; set; }
        public string BatteryWorkTime { get; set; }
        public string ExternalTemperature { get; set; }
        public string ErrorCode { get; set; }
    }
}
