/*
 * APT_VERTI_1 command bytes grouped by high nibble: 0x0_ registers and device control, 0x1_
 * sniffer, 0x2_ task list, 0x3_ timestamps, events and bootloader entry, 0x4_ Na1 image
 * programming.
 */
namespace AT.Communication.Protocols.APT_VERTI_1
{
    public enum CommandCodes : byte
    {
        ReadRegister = 0x01,
        WriteRegister = 0x02,
        ClearRegister = 0x03,
        DeviceControl = 0x08,

        SnifferControl = 0x10,
        SnifferResult = 0x11,
        TaskListAdd = 0x20,
        TaskListRemove = 0x21,
        TaskListClear = 0x22,
        TaskListStatus = 0x23,

        SyncTimestamps = 0x30,
        ReportEvent = 0x31,

        EnterBootload = 0x3f,
        Na1UploadImage = 0x40,
        Na1VerifyImage = 0x41,
        Na1ProgrammingProgress = 0x42,
        Na1ForceProgramming = 0x43,
        Na1AbortProgramming = 0x44,
    }
}
