/*
 * Column identifiers for the water-balancing report's buildings, main meters, measurement points
 * and fragmentary usage tables, each numbered from 0 in declared order.
 */
namespace Torroza.Database.Reports.DocumentData.WaterBalancing
{
    public enum BuildingsTableColumn
    {
        Address,
        MainMetersCount,
        SubMetersCount,
        MainMeterUsage,
        SubMetersUsage,
        BalanceDifferenceM3,
        BalanceDifferencePercent,
        BalanceDifferenceOfAveradgedUsagesM3,
        BalanceDifferenceOfAveradgedUsagesPercent,
        WarningsCount,
        ErrorsCount
    }

    public enum MainMetersTableColumn
    {
        Address,
        MainMeter,
        SubMetersCount,
        Usage,
        AverageUsage,
        BalanceDifferenceM3,
        BalanceDifferencePercent,
        BalanceDifferenceOfAveradgedUsagesM3,
        BalanceDifferenceOfAveradgedUsagesPercent,
        WarningsCount,
        ErrorsCount,
    }

    /// <summary>
    /// This enum and FragmentaryUsagesTableColumn share names with enums in the
    /// MeasurementPointsUsages namespace but list different columns, so code importing both
    /// namespaces has to qualify them.
    /// </summary>
    public enum MeasurementPointsTableColumn
    {
        MeterType,
        Address,
        MeasurementPoint,
        Usage,
        AverageUsage,
        Warnings,
        Errors,
        MainMeter
    }

    public enum FragmentaryUsagesTableColumn
    {
        MeasurementPoint,
        Terminal,
        DeviceType,
        SerialNumber,
        Read1Type,
        Read1Date,
        Read1Volume,
        Read2Type,
        Read2Date,
        Read2Volume,
        Usage
    }
}
