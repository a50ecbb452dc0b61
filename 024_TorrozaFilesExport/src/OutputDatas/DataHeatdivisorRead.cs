/*
 * Flat record of one heat divisor read for export: location and device identity, then indication,
 * accounting period values and alarms as text. Unlike the other data classes shown here, it
 * exposes public fields rather than properties.
 */
namespace Torroza.Files.Export.OutputDatas
{
    public class DataHeatdivisorRead : IExportData
    {
        public int OrderNumber;
        public string Group;
        public string Building;
        public string Staircase;
        public string Local;
        public string Address;
        public string Owner;
        public string Location;
        public string Note;
        public string Name;
        public string DeviceType;
        public uint RadioNumber;
        public string ReadDate;
        public string ReadType;
        public string SealRemovalDateTime;
        public string Indication;
        public string AccountingPeriodStartDate;
        public string AverageCurrentTemperature;
        public string AccountingPeriodType;
        public string PreviousAccountingPeriodIndication;
        public string PreviousAccountingPeriodAverageTemperature;
        public string Alarms;
    }
}
