/*
 * AtWmbusMr10 variants 0 to 2; Basic is the default, Station is 2.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbusMr10
  {
    Basic = 0,
    AT_Wmbus_Mr_10C = 1,
    Station = 2,
  }
}
