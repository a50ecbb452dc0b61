/*
 * AtWmbus112 variants 0 to 6, numbered like AtWmbus11 except member 6.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus112
  {
    Basic = 0,
    _H = 1,
    _1 = 2,
    Repeater = 3,
    Station = 4,
    Terminal = 5,
    WmbusT1 = 6,
  }
}
