namespace AT.Models.Devices.Models
{
  /// <summary>
  /// The single variant is 0, so it equals default(SolvoDexNa6).
  /// </summary>
  public enum SolvoDexNa6
  {
    _01_24_1_1_06 = 0,
    Universal = 1,
  }
}
