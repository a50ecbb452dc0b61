namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Liczniki transmisji.
  /// </summary>
  public class TransmissionCountersStruct
  {
    /// <summary>
    /// Liczba wszystkich podjętych transmisji
    /// </summary>
        public ushort TotalNumberOfTransmissions { get;  set; }

    /// <summary>
    /// Liczba wymuszonych transmisji.
    /// </summary>
    public ushort NumberOfForcedTransmissions { get; set; }

    /// <summary>
    /// Liczba niepowodzeń transmisji.
    /// </summary>
    public ushort NumberOfFailedTransmissions { get; set; }

    /// <summary>
    /// Liczba rozpoczętych dzisiaj transmisji sms.
    /// </summary>
    public byte NumberOfSmsSent { get; set; }

    /// <summary>
    /// Licznik uruchomień modemu.
    /// </summary>
    public ushort ModemTurnOnCounter { get; set; }
  }
}
