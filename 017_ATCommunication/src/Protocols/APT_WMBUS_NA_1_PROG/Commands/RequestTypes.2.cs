/*
 * Request codes for the programming link, grouped by name prefix into ranges: Ugc from 0x00, Umc
 * from 0x12, Usc from 0x50 and Uuc from 0x82. All of them are even.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands
{
    public enum RequestTypes : byte
    {
        UgcReadSignature = 0x00,
        UgcReadHwVersion = 0x02,
        UgcReadFwVersion = 0x04,
        UgcReadSerialNumber = 0x06,
        UgcRestart = 0x0A,

        UmcAdcGetVref = 0x12,
        UmcAdcGetSlowVshunt = 0x14,
        UmcAdcGetFastVshunt = 0x16,
        UmcAdcReadInaConfig = 0x18,
        UmcPcbGetVccSwitchPos = 0x1C,
        /// <summary>
        /// Get and Set pairs use neighbouring even codes, e.g. VccSwitchPos is read with 0x1C and
        /// set with 0x1E.
        /// </summary>
        UmcPcbSetVccSwitchPos = 0x1E,
        UmcPcbGetExtSwitchPos = 0x20,
        UmcPcbSetExtSwitchPos = 0x22,
        /// <summary>
        /// Channel on and off likewise use the adjacent codes 0x24 and 0x26.
        /// </summary>
        UmcPwmSetChannelOn = 0x24,
        UmcPwmSetChannelOff = 0x26,
        UmcPwmSetDuty = 0x28,
        UmcHseReadXtalFreq = 0x2A,
        UmcTimGetFreq = 0x32,
        UmcMeasureLowCurrent = 0x34,
        UmcMeasureHighCurrent = 0x36,
        UmcSpiritOn = 0x38,
        UmcSpiritOff = 0x3A,

        UscPeripheralsFlags = 0x50,
        UscSignals = 0x52,
        UscHallClear = 0x54,
        UscTestRadioRx = 0x56,
        UscTestRadioTx = 0x58,
        UscSetRadioPower = 0x5A,
        UscSetClockSignalOut = 0x60,
        UscGetTemperature = 0x64,

        UucReadLowCurrentOffset = 0x82,
        UucWriteLowCurrentOffset = 0x84
    }
}
