using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Status modemu.
  /// </summary>
  public class ModemStatusStruct
  {
    /// <summary>
    /// Numer IMEI.
    /// </summary>
    public Decimal Imei { get; set; }

    /// <summary>
    /// Numer ICCID.
    /// </summary>
    public Decimal Iccid { get; set; }

    /// <summary>
    /// Status połączenia.
    /// </summary>
    public ConnectionStates ConnectionState { get; set; }

    /// <summary>
    /// Status karty SIM.
    /// </summary>
    public SimCardStatuses SimCardStatus { get; set; }

    /// <summary>
    /// Numer serwera.
    /// </summary>
    public ServerType ServerNumber { get; set; }

    /// <summary>
    /// Napięcie zasilania modemu gsm [0,01V].
    /// </summary>
    public ushort ModemVoltage { get; set; }

    /// <summary>
    /// Poziom zasięgu.
    /// </summary>
    public SByte Rssi { get; set; }

    /// <summary>
    /// Jakość odbioru.
    /// </summary>
    public Byte RxQual { get; set; }

    /// <summary>
    /// Kod urządzenia operatora komórkowego.
    /// </summary>
    public UInt16 Lac { get; set; }

    /// <summary>
    /// Kod numeru komórki.
    /// </summary>
    public UInt16 Cid { get; set; }

    /// <summary>
    /// Przyczyna transmisji.
    /// </summary>
    public TransmissionCause TransmissionCause { get; set; }

    /// <summary>
    /// Przyczyna zakończenia połączenia.
    /// </summary>
    public ConnectionTerminateReason LastConnectionTerminateReason { get; set; }

    /// <summary>
    /// Liczba pozostałych prób połączenia.
    /// </summary>
    public UInt32 LastConnectionAttempts { get; set; }

    /// <summary>
    /// Liczba bajtów odebranych dla ostatniej transmisji.
    /// </summary>
    public UInt32 BytesReceived { get; set; }

    /// <summary>
    /// Liczba bajtów wysłanych dla ostatniej transmisji.
    /// </summary>
    public UInt32 BytesSent { get; set; }
  }
}
