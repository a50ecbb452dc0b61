/*
 * AtWmbusG01 variants: Basic is the zero default, Communication is one.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbusG01
  {
    Basic = 0,
    Communication = 1,
  }
}
