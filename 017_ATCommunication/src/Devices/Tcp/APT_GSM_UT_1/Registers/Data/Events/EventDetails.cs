using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.Events
{
  /// <summary>
  /// Szczegóły dent zdarzenia identyfikowanego.
  /// </summary>
  public class EventDetails
  {
    /// <summary>
    /// Źródło zdarzenia.
    /// </summary>
    /// <remarks>
    /// 0xXXEON (lub 255 oznaczające urządzenie APT).
    /// </remarks>
    public byte Source { get; set; }

    /// <summary>
    /// Kod zdarzenia.
    /// </summary>
    public ushort EventCode { get; set; }

    /// <summary>
    /// Data i godzina pierwszego wystąpienia zdarzenia.
    /// </summary>
    public DateTime? FirstOccurence { get; private set; }

    /// <summary>
    /// Data i godzina rozpoczęcia ostatniego zdarzenia.
    /// </summary>
    public DateTime? LastOccurence { get; private set; }

    /// <summary>
    /// Data i godzina zakończenia ostatniego zdarzenia.
    /// </summary>
    public DateTime? LastOccurenceEnd { get; private set; }

    /// <summary>
    /// Liczba wystąpienia danego zdarzenia, maksymalna wartość 0xFFFF = 65535.
    /// </summary>
    public ushort Count { get; private set; }

    /// <summary>
    /// Czas trwania zdarzenia.
    /// </summary>
    public uint? Duration { get; protected set; }

    /// <summary>
    /// Objętość (w impulsach) dla której zarejestrowano zdarzenie.
    /// </summary>
    public uint? Volume { get; protected set; }

    /// <summary>
    /// The raw 8-byte type-specific tail at offsets 23 to 30. Subclasses decode Volume, Duration
    /// and other values from it.
    /// </summary>
    public byte[] ValueData { get; protected set; }

    /// <summary>
    /// Inicjuje pola na podstawie przekazanej tablicy bajtów.
    /// </summary>
    /// <param name="data"></param>
    public EventDetails(byte[] data)
    {
      // Layout: source at 0, code at 1, three 6-byte BCD times at 3, 9 and 15, count at 21, value
      // bytes at 23. A full record is 31 bytes.
      try
      {
        Source = data[0];
        EventCode = data.ToUInt16(1, false);
        FirstOccurence = DateTimeExtension.BcdToDateTimeWithDataCheck(data, 3);
        LastOccurence = DateTimeExtension.BcdToDateTimeWithDataCheck(data, 9);
        LastOccurenceEnd = DateTimeExtension.BcdToDateTimeWithDataCheck(data, 15);
        Count = data.ToUInt16(21);
        ValueData = data.GetSubArray(23, 8);
      }
      catch (Exception) { }
    }
  }
}
