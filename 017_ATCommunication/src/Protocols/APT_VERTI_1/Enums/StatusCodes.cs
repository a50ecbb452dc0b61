/*
 * APT_VERTI_1 status bytes: Success is 0x00, errors count down one by one from 0xFF to 0xF2, and
 * battery faults sit apart.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    public enum StatusCodes : byte
    {
        Success                 = 0x00,
        Error                   = 0xff,
        WaitTimeout             = 0xfe,
        ExecTimeout             = 0xfd,
        TaskListFull            = 0xfc,
        TaskListInconsistence   = 0xfb,
        RadioTaskOverdue        = 0xfa,
        CommandNotImplemented   = 0xf9,
        InvalidData             = 0xf8,
        TaskInProgress          = 0xf7,
        TaskNotExists           = 0xf6,
        InvalidIndex            = 0xf5,
        DeletedByGarbageCollector =0xF4,
        NoImage                 = 0xf3,
        ProgrammingInProgress   = 0xF2,
        /// <summary>
        /// Battery codes also descend: overheat 0x6F, undervoltage 0x6E, overvoltage 0x6D.
        /// </summary>
        BatteryOverheat     = 0x6f,
        BatteryUndervoltage = 0x6e,
        BatteryOvervoltage  = 0x6d,
    }
}
