/*
 * Zero-based column positions for measurement points, with the main meter column placed last.
 */
namespace Torroza.Database.Reports.DocumentData.WaterBalancing
{
    public enum MeasurementPointsTableColumn
    {
        MeterType = 0,
        Address = 1,
        MeasurementPoint = 2,
        Usage = 3,
        AverageUsage = 4,
        Warnings = 5,
        Errors = 6,
        MainMeter = 7
    }
}
