/*
 * AtGsmRs2323Gth model variants; only Basic exists, at zero, the default.
 */
namespace AT.Models.Devices.Models
{
  public enum AtGsmRs2323Gth
  {
    Basic = 0,
  }
}
