/*
 * AtWmbus162 variants 0 to 10; member 5 carries the enum's own name.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus162
  {
    Basic = 0,
    _1 = 1,
    _H = 2,
    _A = 3,
    _A_1 = 4,
    AtWmbus162 = 5,
    Repeater = 6,
    Sos = 7,
    Station = 8,
    StationWired = 9,
    Terminal = 10,
  }
}
