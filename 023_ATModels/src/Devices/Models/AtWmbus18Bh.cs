/*
 * AtWmbus18Bh variants 0 to 2, numbered the same way as AtWmbus18Ah.
 */
namespace AT.Models.Devices.Models
{
  public enum AtWmbus18Bh
  {
    Basic = 0,
    AtWmbus18Bh_53 = 1,
    Mixer = 2,
  }
}
