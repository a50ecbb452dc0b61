namespace ATCompactLib.Serial
{
  /// <summary>
  /// EventFlags used internally in the overlapped object
  /// for reading/writing and waiting.
  /// </summary>
  internal enum EventFlags
  {
    /// <summary>
    /// Values 1 to 3 are sequential modes, not bit flags, so do not combine them.
    /// </summary>
    EVENT_PULSE = 0x0001, //Event is pulsing
    EVENT_RESET = 0x0002, //Event is reset mode
    EVENT_SET = 0x0003 //Event is set mode
  }
}
