/*
 * Identifies which kind of report table a data set fills, from summary and balance tables to usage
 * and regulatory-difference tables.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum TableDataContentType
    {
        Summary = 1,
        MainMeterBalance = 2,
        MeasururementPointUsage = 3,
        FragmentaryUsage = 4,
        BuildingBalance = 5,
        MeasurementPoints = 6,
        MeasurementPointDiffRegulatoryHeader = 7,
        MeasurementPointDiffRegulatoryData = 8,
        PartialUsages = 9
    }
}
