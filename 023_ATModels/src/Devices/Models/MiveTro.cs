/*
 * MiveTro has a single model, Basic.
 */
namespace AT.Models.Devices.Models
{
  public enum MiveTro
  {
    Basic = 0,
  }
}
