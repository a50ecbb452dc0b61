/*
 * Ceris variants 0 to 2; member 1 carries the enum's own name.
 */
namespace AT.Models.Devices.Models
{
  public enum Ceris
  {
    Basic = 0,
    Ceris = 1,
    MBus = 2,
  }
}
