using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.Events
{
  /// <summary>
  /// Kody zadrzeń.
  /// </summary>
  public class EventCodes
  {
    /// <summary>
    /// Pomiar bez zmiany.
    /// </summary>
    public const byte MeasurementWithoutChange = 8;

    /// <summary>
    /// Zdarzenie Qmin.
    /// </summary>
    public const byte MinFlow = 9;

    /// <summary>
    /// Zdarzenie Qmax.
    /// </summary>
    public const byte MaxFlow = 10;

    /// <summary>
    /// Zdarzenie przepływu wstecznego.
    /// </summary>
    public const byte ReverseFlow = 11;

    /// <summary>
    /// Zdarzenie cieku.
    /// </summary>
    public const byte Leakage = 12;

    /// <summary>
    /// Zdarzenie niskiego poziomu baterii.
    /// </summary>
    public const byte LowBatteryState = 24;

    /// <summary>
    /// Zdarzenie wyczerpania się baterii.
    /// </summary>
    public const byte BatteryExpenditure = 26;

    /// <summary>
    /// Zdarzenie otwarcia obudowy.
    /// </summary>
    public const byte EnclosureOpenEvent = 27;

    /// <summary>
    /// Zdarzenie przepełnienia rejestru zdarzenia.
    /// </summary>
    public const byte SampleBufferOverflowEvent = 28;

    /// <summary>
    /// Zdarzenie zmiany ustawień lokalnych.
    /// </summary>
    public const byte LocalSettingsChange = 29;

    /// <summary>
    /// Zdarzenie restartu.
    /// </summary>
    public const byte DeviceReset = 30;

    /// <summary>
    /// Zdarzenie przepełnienia bufora danych.
    /// </summary>
    public const byte DataBufferOverflow = 31;

    /// <summary>
    /// Zdarzenie przekroczenia limitu SMS.
    /// </summary>
    public const byte SmsLimitExceeded = 32;

    /// <summary>
    /// Zdarzenie braku zasilania.
    /// </summary>
    public const byte PowerCutOff = 33;

    /// <summary>
    /// Usługa baterii.
    /// </summary>
    public const byte BatteryService = 34;
  }

  /// <summary>
  /// Szczegóły zmiany ustawień lokalnych.
  /// </summary>
  public class LocalSettingsChangedEvent : EventDetails
  {
    /// <summary>
    /// Identyfikator "urządzenia mobilnego".
    /// </summary>
    public string MobileDeviceId { get; private set; }

    /// <summary>
    /// Iniciuje właściwości na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public LocalSettingsChangedEvent(byte[] data) : base(data)
    {
      // All 8 value bytes are read as ASCII text.
      MobileDeviceId = ValueData.ToAsciiString();
    }
  }

  /// <summary>
  /// Szczegóły przepływu wstecznego wody.
  /// </summary>
  public class ReverseFlowEvent : EventDetails
  {
    /// <summary>
    /// Iniciuje właściwości na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public ReverseFlowEvent(byte[] data) : base(data)
    {
        // The volume is the first 4 value bytes.
        Volume = ValueData.ToUInt32 (0, false);
    }
  }

  /// <summary>
  /// Szczegóły wykorzystania energii z baterii.
  /// </summary>
  public class BatteryExpenditureStateEvent : EventDetails
  {
    /// <summary>
    /// Szczegóły na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public BatteryExpenditureStateEvent(byte[] data) : base(data)
    {
      // Volume here is a single byte, 0 to 255, and Duration comes from the next two bytes.
      Volume = ValueData[0];
      Duration = ValueData.ToUInt16(1, false);
    }
  }

  /// <summary>
  /// Szczegóły występowania cieku wody.
  /// </summary>
  public class LeakageEvent : EventDetails
  {
    /// <summary>
    /// Iniciuje właściwości na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public LeakageEvent(byte[] data) : base(data)
    {
      // Volume is at bytes 0 to 3 and Duration at bytes 4 to 5, so the last two value bytes are
      // unused.
      Volume = ValueData.ToUInt32(0, false);
      Duration = ValueData.ToUInt16(4, false);
    }
  }

  /// <summary>
  /// Szczegóły stanu niskiego baterii.
  /// </summary>
  public class LowBatteryStateEvent : EventDetails
  {
    /// <summary>
    /// Szczegóły na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public LowBatteryStateEvent(byte[] data) : base(data)
    {
      // Only two bytes are read for Volume, so it holds 0 to 65535.
      Volume = ValueData.ToUInt16(0, false);
    }
  }

  /// <summary>
  /// Szczegóły zdarzenia przekroczenia chwilowego przepływu.
  /// </summary>
  public class MaxFlowEvent : EventDetails
  {
    /// <summary>
    /// Wartość peakowa.
    /// </summary>
    public ushort PeakValue { get; private set; }

    /// <summary>
    /// Iniciuje właściwości na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public MaxFlowEvent(byte[] data) : base(data)
    {
        // Uses all 8 value bytes: a 4-byte volume, a 2-byte peak and a 2-byte duration.
        Volume = ValueData.ToUInt32 (0, false);
      PeakValue = ValueData.ToUInt16(4, false);
        Duration = ValueData.ToUInt16(6, false);
    }
  }

  /// <summary>
  /// Szczegóły zdarzenia przekroczenia minimalnego natężenia przepływu wyrażonego w impulsach na sekundę.
  /// </summary>
  public class MinFlowEvent : EventDetails
  {
    /// <summary>
    /// Iniciuje właściwości na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public MinFlowEvent(byte[] data) : base(data)
    {
        // Same volume position as ReverseFlowEvent, the first 4 value bytes.
        Volume = ValueData.ToUInt32 (0, false);
    }
  }

  /// <summary>
  /// Szczegóły zdarzenia braku poboru wody.
  /// </summary>
  public class NoFlowEvent : EventDetails
  {
    /// <summary>
    /// Iniciuje właściwości na podstawie przekazanych danych.
    /// </summary>
    /// <param name="data">Pakiet bajtów z danymi.</param>
    public NoFlowEvent(byte[] data) : base(data)
    {
        // Unlike the other events, the volume is taken from bytes 4 to 7, and bytes 0 to 3 are not
        // read here.
        Volume = ValueData.ToUInt32 (4, false);
    }
  }
}
