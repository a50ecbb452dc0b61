/*
 * Zero-based column positions of the measurement points table, running from address through
 * warnings.
 */
namespace Torroza.Database.Reports.DocumentData.MeasurementPointsUsages
{
    public enum MeasurementPointsTableColumn
    {
        Address = 0,
        Name = 1,
        Placement = 2,
        MediumType = 3,
        Usage = 4,
        Errors = 5,
        Warnings = 6
    }
}
