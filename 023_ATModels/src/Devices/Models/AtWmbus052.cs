/*
 * AtWmbus052 variants numbered 0 to 2, with Basic as the default.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus052
  {
    Basic = 0,
    _H = 1,
    _D = 2
  }
}
