namespace AT.Models.Devices.Models
{
  /// <summary>
  /// The only variant is Basic, with value 0.
  /// </summary>
  public enum Eitn305
  {
    Basic = 0,
    Station = 1,
    v10 = 2,
  }
}
