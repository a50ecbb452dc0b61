/*
 * AptGsmUt1 model variants; its single member is zero, the default value.
 */
namespace AT.Models.Devices.Models
{
  public enum AptGsmUt1
  {
    _03_24_1_1_1_01 = 0,
  }
}
