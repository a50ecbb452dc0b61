/*
 * AptWmbusNa1 variants: Basic is the zero default and WP08 is one.
 */
namespace AT.Models.Devices.Models
{
  public enum AptWmbusNa1
  {
    Basic = 0,
    WP08 = 1,
  }
}
