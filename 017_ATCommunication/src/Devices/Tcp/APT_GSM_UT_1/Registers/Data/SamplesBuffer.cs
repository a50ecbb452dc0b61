using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Dane rejestratora chwilowych wartości.
  /// </summary>
  public class SamplesBuffer
  {
    /// <summary>
    /// Czas zakończenia interwału.
    /// </summary>
    public DateTime DateTimeOfLastSample { get; set; }

    /// <summary>
    /// Wartości chwilowe interwału z godziny zakończenie oraz 7 poprzedzających go interwałów.
    /// </summary>
    /// <remarks>
    /// Wartości w jednostkach uzależnionych od ustawień jednostek.
    /// 0xFFFF nieustalona wartość (najczęsciej z powodu braku zasilania).
    /// </remarks>
    public UInt16[] Samples { get; set; }
  }
}
