/*
 * Names the byte codes of Melmerel and Ceris registers and frames.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums
{
    public enum MelmerelAndCerisRegisterCodes : byte
    {
       
        /// <summary>
        /// Codes 0x13 to 0x1C run in order, but HistoryDateSpontaneous, listed among them, is 0x35.
        /// </summary>
        Date                                    = 0x13,
        CurrentBearings                         = 0x14,

        HistoryDate                             = 0x15,
        BearingsFrom12MonthsBefore              = 0x16,
        BearingsHistory11Months                 = 0x17,

        HistoryDateSpontaneous                  = 0x35,

        SealDamagedTime                         = 0x18,
        HeatSinkAlarmDate                       = 0x19,
        HeatSinkAlarmTime                       = 0x1A,
        MaxTemperatureFrom12MonthsBefore        = 0x1B,
        MaxTemperatureHistory11Months           = 0x1C,

        /// <summary>
        /// These four have the same values as the OperationCodes members of the same names.
        /// </summary>
        ConfigRead                              = 0xA3,
        Basic                                   = 0xA0,
        Statistical                             = 0xA4,
        History                                 = 0xA1,

        /// <summary>
        /// Each spontaneous code is its plain code with bit 0x10 set, e.g. Basic 0xA0 becomes 0xB0;
        /// ConfigRead has no spontaneous counterpart.
        /// </summary>
        BasicSpontaneous                        = 0xB0,
        StatisticalSpontaneous                  = 0xB4,
        HistorySpontaneous                      = 0xB1
    }
}
