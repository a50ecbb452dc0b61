using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Limit SMS.
  /// </summary>
  public class GsmMonthlySmsLimit
  {
    /// <summary>
    /// Wartość limitu.
    /// </summary>
        public Byte Limit { get; set; }

    /// <summary>
    /// Limit nie istnieje.
    /// </summary>
        public bool NoLimit { get; set; }
  }
}
