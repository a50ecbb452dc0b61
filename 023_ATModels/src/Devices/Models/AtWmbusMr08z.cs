/*
 * AtWmbusMr08z variants 0 to 2; member 1 carries the enum's own name.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbusMr08z
  {
    Basic = 0,
    AtWmbusMr08z = 1,
    Repeater = 2,
  }
}
