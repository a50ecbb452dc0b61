namespace AT.Models.Devices.Models
{
  /// <summary>
  /// The single variant is 0, so it equals default(SolvoDexNa4).
  /// </summary>
  public enum SolvoDexNa4
  {
    _01_21_1_1_04 = 0,
    Universal = 1,
  }
}
