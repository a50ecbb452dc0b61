/*
 * AtElvefenGsm01 variants numbered 0 to 3, with Basic as the default.
 */
namespace AT.Models.Devices.Models
{
  public enum AtElvefenGsm01
  {
    Basic = 0,
    _L = 1,
    _RS = 2,
    UPTX2Qm = 3,
  }
}
