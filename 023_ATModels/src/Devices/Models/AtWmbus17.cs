/*
 * AtWmbus17 variants: Basic zero default, AT_WMBUS one, Mixer two.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus17
  {
    Basic = 0,
    AT_WMBUS = 1,
    Mixer = 2,
  }
}
