namespace AT.Models.Devices.Models
{
  /// <summary>
  /// The single variant is 0, so it equals default(SolvoDexNa3).
  /// </summary>
  public enum SolvoDexNa3
  {
    _01_21_1_1_03 = 0,
    Universal = 1,
  }
}
