namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    /// <summary>
    /// Zero means success and general errors count down from 0xFF; battery faults sit in a separate
    /// 0x6D to 0x6F range.
    /// </summary>
    public enum StatusCodes : byte
    {
        Success = 0x00,                 // Success
        Error = 0xFF,                   // Unspecified error
        WaitTimeout = 0xFE,             // Wait timeout
        ExecTimeout = 0xFD,             // Execution timeout
        TaskListFull = 0xFC,            // Task list is full
        TaskListInconsistence = 0xFB,   // Task list is inconsistent
        RadioTaskOverdue = 0xFA,        // Radio Rx or Tx task is overdue
        CommandNotImplemented = 0xF9,   // Command is not implemented
        InvalidData = 0xF8,             // Command data is invalid
        TaskInProgress = 0xF7,          // Task operation is already in progress
        TaskNotExists = 0xF6,           // Task does not exist
        InvalidIndex = 0xF5,            // Task slot index is invalid
        DeletedByGarbageCollector = 0xF4,   // Task was deleted by the garbage collector
        BatteryOverheat = 0x6F,       // Battery overheat detected
        BatteryUndervoltage = 0x6E,   // Battery undervoltage detected
        BatteryOvervoltage = 0x6D,    // Battery overvoltage detected
    }
}
