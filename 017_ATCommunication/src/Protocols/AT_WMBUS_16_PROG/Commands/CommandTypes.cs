/*
 * Mixes replies and commands in one int enum: the six reply codes 0xAF, 0x05, 0xAD, 0x07, 0x0D and
 * 0x0F are odd and match ResponseTypes, while every command code is even, so the low bit tells
 * them apart.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands
{
    public enum CommandTypes : int
    {
        Acknowledge = 0xAF,

        NotAcknowledge = 0x05,

        Data = 0xAD,

        NoErrors = 0x07,

        DataError = 0x0D,

        ExecError = 0x0F,

        /// <summary>
        /// Programmer and Overlay commands interleave in the code space, e.g. OverlayVccOn is 0x9E
        /// among Programmer codes, so a range does not mark the target.
        /// </summary>
        ProgrammerGetVersion = 0x02,

        ProgrammerGetSerialNumber = 0x04,

        ProgrammerSaveSerialNumber = 0x06,

        OverlayMagContactOn = 0x22,

        OverlayMagContactOff = 0x24,

        OverlayMagContactGetState = 0x26,

        OverlayVccOn = 0x9E,

        OverlayVccOff = 0xA0,

        OverlayOpticGetState = 0x28,

        OverlayOpticGetAdcCfg = 0x2A,

        OverlayOpticSaveAdcCfg = 0x2C,

        OverlayDisableTestsAndStop = 0x2E,

        OverlayRadioOn = 0x30,

        OverlayRadioOff = 0x32,

        OverlayRadioGetFcOffset = 0x34,

        OverlayRadioSaveFcOffset = 0x36,

        OverlayRadioTestRx = 0x38,

        OverlayRadioTestTx = 0x3A,

        OverlayGetVoltage = 0x3C,

        /// <summary>
        /// Radio commands run Get, Set, Save at consecutive even codes, e.g. GetPamaxIndex 0xAA,
        /// SetPamaxIndex 0xAC, SavePamaxIndex 0xAE.
        /// </summary>
        ProgrammerRadioOn = 0xA2,

        ProgrammerRadioOff = 0xA4,

        ProgrammerRadioGetFcOffset = 0xA6,

        ProgrammerRadioSaveFcOffset = 0xA8,

        ProgrammerRadioGetPamaxIndex = 0xAA,

        ProgrammerRadioSetPamaxIndex = 0xAC,

        ProgrammerRadioSavePamaxIndex = 0xAE,

        ProgrammerRadioGetPaLevels = 0xB0,

        ProgrammerRadioSetPaLevel = 0xB2,

        ProgrammerRadioSavePaLevel = 0xB4,

        ProgrammerPwmSetChannelOn = 0x98,

        ProgrammerPwmSetChannelOff = 0x9A,

        ProgrammerPwmSetDuty = 0x9C,

        ProgrammerSwimHsStartup = 0x86,

        ProgrammerSwimExit = 0x8C,

        ProgrammerSwimReadData = 0x8E,

        ProgrammerSwimWriteData = 0x90,

        ProgrammerAdcGetTemperature = 0x92,

        ProgrammerAdcGetVref = 0x94,

        ProgrammerAdcGetCapVoltage = 0x96
    }
}
