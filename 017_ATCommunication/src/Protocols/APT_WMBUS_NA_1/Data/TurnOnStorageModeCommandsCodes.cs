/*
 * Byte mode codes on the top three bits; TurnOnSleepModeInMinutes is zero, the default value.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum TurnOnStorageModeCommandsCodes : byte
    {
        TurnOffStorageMode = 0x80,
        TurnOnStorageMode = 0x40,
        TurnOnSleepModeToTheEndOfTheDay = 0x20,
        TurnOnSleepModeInMinutes = 0x00
    }
}
