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
    Alarm = 6,
  }
}
