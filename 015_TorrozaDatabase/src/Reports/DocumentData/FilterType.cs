/*
 * Filter kinds a report may apply: distinct, field, date-time or address.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum FilterType
    {
        Disctinct = 1,
        Field = 2,
        DateTime = 3,
        Address = 4
    }
}
