namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Właściwości dla wejścia zdarzeń.
  /// </summary>
  public class PinEventProperties
  {
    /// <summary>
    /// Numer wejścia.
    /// </summary>
        public byte PinNumber { get; set; }

    /// <summary>
    /// Kod zdarzenia.
    /// </summary>
        public ushort EventCode { get; set; }

    /// <summary>
    /// Konfiguracja zdarzenia.
    /// </summary>
        public EventConfigTypes EventConfig { get; set; }


    /// <summary>
    /// Nazwa zdarzenia.
    /// </summary>
    /// <remarks>32 znaki</remarks>
        public string EventName { get; set; }
  }
}
