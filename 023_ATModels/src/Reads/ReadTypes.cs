namespace AT.Models.Reads
{
  /// <summary>
  /// Starts at 1, so default(ReadTypes) matches no named member.
  /// </summary>
  public enum ReadTypes
  {
    ManualInkasent = 1,
    ManualReciver = 2,
    Instant = 3,
    Logged = 4,
    UnableToRead = 5,
    AutomaticRead = 6,
    Average = 7,
    Hourly = 8,
    Monthly = 9,
    Scheduled = 10,
    StoredData = 11,
    V1 = 12,
    VolumeHistory = 13,
    DATA = 14,
    Profile = 15,
    EnergyConsumption = 16,
  }
}
