namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Reprezentuje informacje zawierajace wskazania licznikow danego interfejsu.
  /// </summary>
  public class CounterInterface
  {
    /// <summary>
    /// Numer wejścia.
    /// </summary>
    public byte InterfaceNumber { get; internal set; }

    /// <summary>
    /// Licznik impulsów dla kierunku "do przodu".
    /// </summary>
    public uint CounterForward { get; set; }

    /// <summary>
    /// Licznik impulsów dla kierunku  "do tyłu".
    /// </summary>
    public uint CounterReverse { get; set; }

    /// <summary>
    /// Licznik netto: impulsy zliczane do przodu sa liczone z "+",impulsy zliczane do tyłu sa liczone z "-".
    /// </summary>
    public int CounterBalanced { get; set; }

        /// <summary>
        /// Omits InterfaceNumber, so output from different interfaces looks alike.
        /// </summary>
        public override string ToString()
        {
            return $"CounterForward: {CounterForward}; CounterReverse: {CounterReverse};  CounterBalanced: {CounterBalanced}; ";
        }
  }
}
