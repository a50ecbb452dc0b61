namespace AT.Models.Devices.Models
{
  /// <summary>
  /// Models of the E-ITN 30.5 device.
  /// </summary>
  public enum Eitn305
  {
    Basic = 0,
    Station = 1,
    v10 = 2,
  }
}
