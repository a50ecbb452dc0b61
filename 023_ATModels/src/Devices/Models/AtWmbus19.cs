/*
 * AtWmbus19 variants 0 to 4; the member Default is 2, not zero.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus19
  {
    Basic = 0,
    _1 = 1,
    Default = 2,
    Repeater = 3,
    Station = 4,
  }
}
