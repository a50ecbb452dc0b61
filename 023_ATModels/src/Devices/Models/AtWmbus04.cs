/*
 * AtWmbus04 variants 0 to 4; Repeater is 2 here, Basic the default.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus04
  {
    Basic = 0,
    _1 = 1,
    Repeater = 2,
    Station = 3,
    Universal = 4,
  }
}
