/*
 * AtWmbus053 variants Basic, _H and _D, numbered from zero upward.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus053
  {
    Basic = 0,
    _H = 1,
    _D = 2
  }
}
