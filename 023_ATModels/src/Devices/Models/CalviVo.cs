/*
 * CalviVo variants: the zero member is the default, Universal is one.
 */
namespace AT.Models.Devices.Models
{
  public enum CalviVo
  {
    _02_21_1_1_01 = 0,
    Universal = 1,
  }
}
