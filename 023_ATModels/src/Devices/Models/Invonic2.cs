/*
 * Invonic2 has a single model, Basic.
 */
namespace AT.Models.Devices.Models
{
  public enum Invonic2
  {
    Basic = 0,
  }
}
