/*
 * AtWmbus10 variants 0 to 6, matching AtWmbus09 member for member.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus10
  {
    Basic = 0,
    _H = 1,
    _1 = 2,
    Repeater = 3,
    Standard = 4,
    Station = 5,
    Terminal = 6,
  }
}
