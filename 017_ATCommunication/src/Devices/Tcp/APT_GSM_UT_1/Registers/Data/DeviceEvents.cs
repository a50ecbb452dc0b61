using System;
using System.Collections.Generic;
using AT.Models.Events;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Zdarzenia samego urządzenia.
  /// </summary>
  public class DeviceEvents
  {
    /// <summary>
    /// Lista zdarzenń.
    /// </summary>
        public IEnumerable<Types> Events { get; set; }

    /// <summary>
    /// Kod zdarzeń.
    /// </summary>
        public UInt32 EventsCode { get; set; }
  }
}
