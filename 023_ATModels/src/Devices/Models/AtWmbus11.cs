/*
 * AtWmbus11 variants 0 to 6; Station is 4 here, not 5.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus11
  {
    Basic = 0,
    _H = 1,
    _1 = 2,
    Repeater = 3,
    Station = 4,
    Terminal = 5,
    Wmbus110 = 6,
  }
}
