namespace AT.Models.Devices.Models
{
  /// <summary>
  /// Hardware versions of the Ceris radio dongle; the dongle reports its Hw from this.
  /// </summary>
  public enum CerisDongleModels
  {
    Hw1 = 1,
  }
}
