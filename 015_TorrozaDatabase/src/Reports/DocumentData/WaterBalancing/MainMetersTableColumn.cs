/*
 * Zero-based column positions of the main meters table: address, meter, sub-meter count, usages,
 * balance differences in cubic metres and percent, then warning and error counts.
 */
namespace Torroza.Database.Reports.DocumentData.WaterBalancing
{
    public enum MainMetersTableColumn
    {
        Address = 0,
        MainMeter = 1,
        SubMetersCount = 2,
        Usage = 3,
        AverageUsage = 4,
        BalanceDifferenceM3 = 5,
        BalanceDifferencePercent = 6,
        BalanceDifferenceOfAveradgedUsagesM3 = 7,
        BalanceDifferenceOfAveradgedUsagesPercent = 8,
        WarningsCount = 9,
        ErrorsCount = 10
    }
}
