/*
 * SolvoDex4Na2 has a single model, Basic.
 */
namespace AT.Models.Devices.Models
{
  public enum SolvoDex4Na2
  {
    Basic = 0,
  }
}
