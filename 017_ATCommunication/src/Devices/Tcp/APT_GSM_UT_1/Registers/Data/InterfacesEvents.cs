using System;
using System.Collections.Generic;
using AT.Models.Events;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Stany zdarzeńskie wejść przyłączeniowych.
  /// </summary>
  public class InterfacesEvents
  {
    /// <summary>
    /// Numer wejścia.
    /// </summary>
        public Byte InterfaceNumber { get; set; }

    /// <summary>
    /// Lista zdarzeń.
    /// </summary>
        public IEnumerable<Types> Events { get; set; }

    /// <summary>
    /// Kod zdarzeń.
    /// </summary>
        public UInt16 EventsCode { get; set; }
  }
}
