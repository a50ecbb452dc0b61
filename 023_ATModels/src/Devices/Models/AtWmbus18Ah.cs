/*
 * AtWmbus18Ah variants 0 to 2, with Mixer at 2 as in AtWmbus18Bh.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus18Ah
  {
    Basic = 0,
    AtWmbus18Ah_53 = 1,
    Mixer = 2,
  }
}
