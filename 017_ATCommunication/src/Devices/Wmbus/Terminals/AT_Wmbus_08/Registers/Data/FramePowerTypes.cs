/*
 * Names frame power levels by the raw values 0, 8, 40 and 63.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
    public enum FramePowerTypes
    {
        OutOfRange = 0,
        Low = 8,
        Normal = 40,
        High = 63,
    }
}
