/*
 * Value representation kinds coded 1 to 5; zero has no name.
 */
namespace AT.Models.Parameters
{
  public enum ValueTypes
  {
    Alphanumeric = 0x1,
    Numeric = 0x2,
    Period = 0x3,
    DateTime = 0x4,
    Bit = 0x5
  }
}
