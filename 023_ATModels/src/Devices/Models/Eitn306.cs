/*
 * Eitn306 variants: Basic is the zero default and Station is one.
 */
namespace AT.Models.Devices.Models
{
  public enum Eitn306
  {
    Basic = 0,
    Station = 1,
  }
}
