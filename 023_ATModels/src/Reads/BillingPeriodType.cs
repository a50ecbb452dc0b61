/*
 * Billing period kinds; Year is 0, so it is the default value.
 */
namespace AT.Models.Reads
{
  public enum BillingPeriodType
  {
    Year = 0,
    Month = 1,
    Week = 2,
    Day = 3,
    Current = 4,
    Previous = 5,
  }
}
