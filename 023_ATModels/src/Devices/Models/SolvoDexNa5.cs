namespace AT.Models.Devices.Models
{
  /// <summary>
  /// The single variant is 0, so it equals default(SolvoDexNa5).
  /// </summary>
  public enum SolvoDexNa5
  {
    _01_24_1_1_05 = 0,
    Universal = 1,
  }
}
