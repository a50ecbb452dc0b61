/*
 * Zero-based column positions of the buildings table: address, meter counts and usages, raw and
 * averaged balance differences in cubic metres and percent, then warning and error counts.
 */
namespace Torroza.Database.Reports.DocumentData.WaterBalancing
{
    public enum BuildingsTableColumn
    {
        Address = 0,
        MainMetersCount = 1,
        SubMetersCount = 2,
        MainMeterUsage = 3,
        SubMetersUsage = 4,
        BalanceDifferenceM3 = 5,
        BalanceDifferencePercent = 6,
        BalanceDifferenceOfAveradgedUsagesM3 = 7,
        BalanceDifferenceOfAveradgedUsagesPercent = 8,
        WarningsCount = 9,
        ErrorsCount = 10
    }
}
