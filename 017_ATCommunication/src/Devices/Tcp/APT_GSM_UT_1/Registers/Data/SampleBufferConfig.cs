namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Rejestrator chwilowych wartości interwału wejsza przyłączeniowego i baterii.
  /// </summary>
  public class SampleBufferConfig
  {
    /// <summary>
    /// Numer wejścia przyłączeniowego.
    /// </summary>
        public byte InterfaceNumber { get; set; }

    /// <summary>
    /// Włączenie rejestrowania.
    /// </summary>
        public bool IsEnabled { get; set; }

    /// <summary>
    /// Ciągłe rejestrowanie.
    /// </summary>
        public bool ContinuousRegistration { get; set; }
  }
}
