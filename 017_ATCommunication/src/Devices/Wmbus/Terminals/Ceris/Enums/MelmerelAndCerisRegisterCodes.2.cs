/*
 * Register codes 0x13 to 0x1C plus 0x35, and frame codes 160 to 180; HistoryDateSpontaneous 0x35
 * is HistoryDate 0x15 plus 0x20.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    public enum MelmerelAndCerisRegisterCodes : byte
    {
        Date = 0x13,
        CurrentBearings = 0x14,
        HistoryDate = 0x15,
        BearingsFrom12MonthsBefore = 0x16,
        BearingsHistory11Months = 0x17,
        HistoryDateSpontaneous = 0x35,

        // For Melmerel only
        SealDamagedTime = 0x18,
        HeatSinkAlarmDate = 0x19,
        HeatSinkAlarmTime = 0x1A,
        // For Ceris only
        MaxTemperatureFrom12MonthsBefore = 0x1B,
        MaxTemperatureHistory11Months = 0x1C,
        
        ConfigRead = 163,
        Basic = 160,
        Statistical = 164,
        History = 161,
        /// <summary>
        /// Each spontaneous frame is its plain code plus 16: Basic 160 to 176, History 161 to 177,
        /// Statistical 164 to 180.
        /// </summary>
        BasicSpontaneous = 176,
        StatisticalSpontaneous = 180,
        HistorySpontaneous = 177,
    }
}
