/*
 * AtWmbusMr01 variants 0 to 2; Basic is the default, Notification is 2.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbusMr01
  {
    Basic = 0,
    AT_Wmbus_Mr_01 = 1,
    Notification = 2,
  }
}
