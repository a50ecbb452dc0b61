/*
 * Names five Ceris alarm bits, 0x01 to 0x10, one per member, so several fit in one byte.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    public enum Alarms : byte
    {
        DisplaySealRemovalAlarm             = 0x01,
        DisplayHeatsinkAlarm                = 0x02,
        DetectAccelerometerAlarm            = 0x04,
        DetectBatteryAlarm                  = 0x08,
        DisplayAccelerometerAlarm           = 0x10,
    }
}
