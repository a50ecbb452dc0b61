namespace AT.Models.Devices.Models
{
  /// <summary>
  /// The single variant is 0, so it equals default(SolvoDexNa2).
  /// </summary>
  public enum SolvoDexNa2
  {
    _01_21_1_1_02 = 0,
    Universal = 1,
  }
}
