/*
 * Reading kinds numbered 1 to 18; no member is 0, so default(ReadTypes) matches no named kind.
 */
namespace AT.Models.Reads
{
  public enum ReadTypes
  {
    ManualInkasent = 1,
    ManualReciver = 2,
    Instant = 3,
    Logged = 4,
    UnableToRead = 5,
    Alarm = 6,
    AutomaticRead = 7,
    Average = 8,
    Hourly = 9,
    Monthly = 10,
    Scheduled = 11,
    StoredData = 12,
    V1 = 13,
    VolumeHistory = 14,
    DATA = 15,
    Profile = 16,
    EnergyConsumption = 17,
    Annual = 18,
  }
}
