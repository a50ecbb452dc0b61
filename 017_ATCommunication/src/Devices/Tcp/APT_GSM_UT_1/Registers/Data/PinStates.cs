namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Reprezentuje stan wejść dla wyjść impulsowych i wejść zdarzeń.
  /// </summary>
  public class PinStates
  {
    /// <summary>
    /// Stan pinu 0.
    /// </summary>
        public byte Pin0State { get; set; }

    /// <summary>
    /// Stan pinu 1.
    /// </summary>
        public byte Pin1State { get; set; }

    /// <summary>
    /// Stan pinu 2.
    /// </summary>
        public byte Pin2State { get; set; }

    /// <summary>
    /// Stan pinu 3.
    /// </summary>
        public byte Pin3State { get; set; }
  }
}
