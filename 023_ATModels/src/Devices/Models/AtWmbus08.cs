/*
 * AtWmbus08 variants 0 to 6, including A and Terminal beside Basic.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus08
  {
    Basic = 0,
    _H = 1,
    _1 = 2,
    A = 3,
    Repeater = 4,
    Station = 5,
    Terminal = 6,
  }
}
