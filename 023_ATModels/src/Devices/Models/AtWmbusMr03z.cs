/*
 * AtWmbusMr03z variants; the member Default is 1, while the zero default is Basic.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbusMr03z
  {
    Basic = 0,
    Default = 1,
    Repeater = 2,
  }
}
