/*
 * AtWmbus01 variants 0 to 4; None is 2, not the zero default.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus01
  {
    Basic = 0,
    _1 = 1,
    None = 2,
    Repeater = 3,
    Station = 4,
  }
}
