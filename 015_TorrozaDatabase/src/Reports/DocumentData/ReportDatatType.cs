/*
 * Data types a report value can hold, including a multi-string kind.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum ReportDatatType
    {
        String = 1,
        Decimal = 2,
        Int = 3,
        DateTimeOffset = 4,
        MultiString = 5
    }
}
