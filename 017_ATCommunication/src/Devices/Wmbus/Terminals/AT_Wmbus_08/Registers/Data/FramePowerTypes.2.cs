/*
 * Frame power levels with codes 0, 8, 40 and 63, not bit flags.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
    #region ENUMs

    public enum FramePowerTypes
    {
        OutOfRange = 0x00,
        Low = 0x08,
        Normal = 40,
        High =63
    }
    #endregion;
}
