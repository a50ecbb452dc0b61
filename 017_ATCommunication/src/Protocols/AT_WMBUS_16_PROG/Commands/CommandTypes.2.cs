/*
 * All programmer-link frame codes in one int-based enum. The response and status codes are odd
 * (0x05, 0x07, 0x0D, 0x0F, 0xAD, 0xAF), while every command code is even. That lets Data 0xAD and
 * Acknowledge 0xAF sit between the even Programmer radio codes 0xA2–0xB4 without a clash.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands
{
  public enum CommandTypes
    {
        

        Acknowledge =0xAF,
        NotAcknowledge = 0x05,
        Data = 0xAD,

        NoErrors = 0x07,
        DataError = 0x0D,
        ExecError =  0x0F,

        ProgrammerGetVersion = 0x02,
        ProgrammerGetSerialNumber = 0x04,
        ProgrammerSaveSerialNumber= 0x06,

        OverlayMagContactOn= 0x22,
        OverlayMagContactOff= 0x24,
        OverlayMagContactGetState= 0x26,
        /// <summary>
        /// OverlayVccOn and OverlayVccOff use 0x9E and 0xA0, outside the 0x22–0x3C block that holds
        /// the other Overlay codes.
        /// </summary>
        OverlayVccOn= 0x9E,
        OverlayVccOff= 0xA0,
        OverlayOpticGetState= 0x28,
        OverlayOpticGetAdcCfg= 0x2A,
        OverlayOpticSaveAdcCfg= 0x2C,
        OverlayDisableTestsAndStop= 0x2E,
        OverlayRadioOn= 0x30,
        OverlayRadioOff= 0x32,
        OverlayRadioGetFcOffset= 0x34,
        OverlayRadioSaveFcOffset= 0x36,
        OverlayRadioTestRx= 0x38,
        OverlayRadioTestTx= 0x3A,
        OverlayGetVoltage= 0x3C,


        /// <summary>
        /// Radio settings come in Get, Set and Save forms on consecutive even codes, e.g.
        /// PamaxIndex at 0xAA, 0xAC and 0xAE.
        /// </summary>
        ProgrammerRadioOn= 0xA2,
        ProgrammerRadioOff= 0xA4,
        ProgrammerRadioGetFcOffset= 0xA6,
        ProgrammerRadioSaveFcOffset= 0xA8,
        ProgrammerRadioGetPamaxIndex= 0xAA,
        ProgrammerRadioSetPamaxIndex= 0xAC,
        ProgrammerRadioSavePamaxIndex= 0xAE,
        ProgrammerRadioGetPaLevels= 0xB0,
        ProgrammerRadioSetPaLevel= 0xB2,
        ProgrammerRadioSavePaLevel= 0xB4,

        ProgrammerPwmSetChannelOn= 0x98,
        ProgrammerPwmSetChannelOff= 0x9A,
        ProgrammerPwmSetDuty= 0x9C,

        ProgrammerSwimHsStartup= 0x86,
        ProgrammerSwimExit= 0x8C,
        ProgrammerSwimReadData= 0x8E,
        ProgrammerSwimWriteData= 0x90,

        ProgrammerAdcGetTemperature= 0x92,
        ProgrammerAdcGetVref= 0x94,
        ProgrammerAdcGetCapVoltage= 0x96
    }
}
