/*
 * UnifloGxS variants 0 to 2; member 2 is simply named _2.
 */
namespace AT.Models.Devices.Models
{
  public enum UnifloGxS
  {
    Basic = 0,
    Station_M_Bus = 1,
    _2 = 2,
  }
}
