/*
 * AtWmbusMr07z variants 0 to 2; Basic is the default, Repeater is 2.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbusMr07z
  {
    Basic = 0,
    AT_Wmbus_Mr_07ZC = 1,
    Repeater = 2,
  }
}
