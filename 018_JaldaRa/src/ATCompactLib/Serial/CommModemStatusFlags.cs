using System;
namespace ATCompactLib.Serial
{
  /// <summary>
  /// CommModemStatusFlags from device control block (DCB)
  /// </summary>
#pragma warning disable 1591
  [Flags]
  public enum CommModemStatusFlags : uint
  {
    /// <summary>
    /// Bits start at 0x10. The lower bits carry no modem status here.
    /// </summary>
    MS_CTS_ON  = 0x0010,
    MS_DSR_ON  = 0x0020,
    MS_RING_ON = 0x0040,
    MS_RLSD_ON = 0x0080
  }
#pragma warning restore 1591
}
