/*
 * Enum named Basic whose single member, also Basic, is zero and the default.
 */
namespace AT.Models.Devices.Models
{
  public enum Basic
  {
    Basic = 0,
  }
}
