namespace ATCompactLib.Serial
{
  /// <summary>
  /// CommEscapes from device control block (DCB)
  /// </summary>
#pragma warning disable 1591
  public enum CommEscapes : uint
  {
    /// <summary>
    /// Sequential function codes 1 to 9, not flags. Pass one per call.
    /// </summary>
    SETXOFF  = 1,
    SETXON   = 2,
    SETRTS   = 3,
    CLRRTS   = 4,
    SETDTR   = 5,
    CLRDTR   = 6,
    RESETDEV = 7,
    SETBREAK = 8,
    CLRBREAK = 9
  }
#pragma warning restore 1591
}
