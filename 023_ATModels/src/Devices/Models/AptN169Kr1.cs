/*
 * AptN169Kr1 model variants; only Basic exists, at zero, the default value.
 */
namespace AT.Models.Devices.Models
{
  public enum AptN169Kr1
  {
    Basic = 0,
  }
}
