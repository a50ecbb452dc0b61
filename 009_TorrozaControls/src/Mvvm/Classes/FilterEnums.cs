/*
 * Comparison operators and value kinds that a filter can use.
 */
namespace Torroza.Controls.Mvvm.Classes
{
    public enum FilterOperator { IsEqualTo, IsNotEqualTo, IsLessThan, IsLessThanOrEqualTo, IsGreaterThan, IsGreaterThanOrEqualTo, StartsWith, EndsWith, Contains }

    public enum FilterType { String, Int, Long, Boolean, DateTime, LocationType, MeasuredValue, AlarmType, DeviceType, ReadType }

}
