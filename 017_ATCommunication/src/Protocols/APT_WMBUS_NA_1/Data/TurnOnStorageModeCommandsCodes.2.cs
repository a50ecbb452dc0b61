/*
 * Storage and sleep commands coded as the single high bits 0x80, 0x40 and 0x20, with sleep in
 * minutes as 0x00.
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
