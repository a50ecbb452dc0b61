/*
 * AtWmbusMr02z variants 0 to 2; Basic is the default, Repeater is 2.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbusMr02z
  {
    Basic = 0,
    AT_Wmbus_Mr_02Z = 1,
    Repeater = 2,
  }
}
