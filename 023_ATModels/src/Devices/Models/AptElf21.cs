/*
 * Model variants of the AptElf21 device, numbered from Basic upward.
 */
namespace AT.Models.Devices.Models
{
  public enum AptElf21
  {
    Basic = 0,
    NornelinElf21x = 1,
    NornelinElf21xv = 2,
  }
}
