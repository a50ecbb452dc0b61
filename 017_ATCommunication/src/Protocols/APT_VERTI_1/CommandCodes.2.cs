namespace AT.Communication.Protocols.APT_VERTI_1
{
    /// <summary>
    /// The high nibble groups commands: 0x0 for registers and control, 0x1 for the sniffer, 0x2 for
    /// tasks and 0x3 for sync, events and the bootloader.
    /// </summary>
    public enum CommandCodes : byte
    {
        ReadRegister = 0x01,            // Read registers
        WriteRegister = 0x02,           // Write registers
        ClearRegister = 0x03,           // Clear registers
        DeviceControl = 0x08,           // Device control
        SnifferControl = 0x10,          // Sniffer control and configuration
        SnifferResult = 0x11,           // Sniffer result
        TaskListAdd = 0x20,             // Add task to the task list
        TaskListRemove = 0x21,          // Remove task from the task list
        TaskListClear = 0x22,           // Clear the task list
        TaskListStatus = 0x23,          // Get status of all tasks
        SyncTimestamps = 0x30,          // Synchronize timestamps
        ReportEvent = 0x31,             // Report event to nearby converter
        EnterBootload = 0x3F            // Enter bootload mode
    }
}
