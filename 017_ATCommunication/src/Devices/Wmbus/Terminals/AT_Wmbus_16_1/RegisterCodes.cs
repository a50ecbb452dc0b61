/*
 * Gives each device register a one-byte code. Device uses these codes to look up registers such as
 * Clock and CfgManufacturerNumber, and to mark registers as unsupported. The codes fall into
 * groups: measurements from 0x10 to 0x46, monthly saved volumes from 0x70 to 0x7F, events from
 * 0x80 to 0x8F, configuration from 0xA0 to 0xB8, then 0xF0 to 0xF3 and 0xFD to 0xFE.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1
{
    /// <summary>
    /// Holds only constants, so it is never used through an instance.
    /// </summary>
    public class RegisterCodes
    {
        #region Rejestry Wartych

        public const byte Volume = 0x10;

        public const byte Flow = 0x11;

        public const byte DetectorsIntantageousValues = 0x40;

        public const byte Voltage = 0x41;

        public const byte BatteryEnergy = 0x42;

        public const byte WorkingDays = 0x43;

        /// <summary>
        /// Code 0x45 between this and TipPosition has no name here, and Device lists 0x45 as an
        /// unsupported register.
        /// </summary>
        public const byte ThresholdsOfDetectors = 0x44;

        public const byte TipPosition = 0x46;

        /// <summary>
        /// The sixteen monthly codes are contiguous, so the code is 0x6F plus the month count. For
        /// example, 12 months gives 0x6F + 12 = 0x7B.
        /// </summary>
        public const byte VolumeSaved1Month = 0x70;

        public const byte VolumeSaved2Months = 0x71;

        public const byte VolumeSaved3Months = 0x72;

        public const byte VolumeSaved4Months = 0x73;

        public const byte VolumeSaved5Months = 0x74;

        public const byte VolumeSaved6Months = 0x75;

        public const byte VolumeSaved7Months = 0x76;

        public const byte VolumeSaved8Months = 0x77;

        public const byte VolumeSaved9Months = 0x78;

        public const byte VolumeSaved10Months = 0x79;

        public const byte VolumeSaved11Months = 0x7A;

        public const byte VolumeSaved12Months = 0x7B;

        public const byte VolumeSaved13Months = 0x7C;

        public const byte VolumeSaved14Months = 0x7D;

        public const byte VolumeSaved15Months = 0x7E;

        public const byte VolumeSaved16Months = 0x7F;

        public const byte MagneticFieldEvent = 0x80;

        public const byte StrongLightingEvent = 0x81;

        public const byte DeviceRemovedEvent = 0x82;

        public const byte NoFlowEvent = 0x83;

        public const byte MinFlowEvent = 0x84;

        public const byte MaxFlowEvent = 0x85;

        public const byte ReverseFlowEvent = 0x86;

        public const byte WaterLeakageEvent = 0x87;

        public const byte ProcessorResetEvent = 0x88;

        public const byte ErrorTipEvent = 0x89;

        public const byte LowBatteryVoltageEvent = 0x8A;

        public const byte WorkingTimeExceedBatteryLifeEvent = 0x8B;

        public const byte BatteryPowerOverflowEvent = 0x8C;

        /// <summary>
        /// Code 0x8D is skipped here, and Device marks 0x8D as unsupported.
        /// </summary>
        public const byte AccessErrorEvent = 0x8E;

        public const byte InstructionExecutedEvent = 0x8F;

        public const byte CfgManufacturerNumber = 0xA0;

        public const byte CfgVolume = 0xA1;

        public const byte CfgDayOfLogin = 0xA2;

        public const byte CfgClock = 0xA3;

        public const byte CfgAutoreset = 0xA4;

        public const byte CfgStrongLightingEventThreshold = 0xA5;

        public const byte CfgNoFlowEventThreshold = 0xA6;

        public const byte CfgMinFlowEventThreshold = 0xA7;

        public const byte CfgMaxFlowEventThreshold = 0xA8;

        public const byte CfgReverseFlowEventThreshold = 0xA9;

        public const byte CfgWaterLeakEventThreshold = 0xAA;

        public const byte CfgLowBatteryVoltageThreshold = 0xAB;

        public const byte CfgWorkingTimeExceedBatteryLifeEventThreshold = 0xAC;

        public const byte CfgBatteryPowerOverflowEventThreshold = 0xAD;

        /// <summary>
        /// Code 0xAE has no constant, so the threshold codes jump from 0xAD to 0xAF.
        /// </summary>
        public const byte CfgAccessErrorEventThreshold = 0xAF;

        public const byte CfgPeriod = 0xB0;

        public const byte CfgSchedule = 0xB1;

        public const byte CfgAesKey = 0xB2;

        public const byte CfgDiagnostic = 0xB3;

        public const byte CfgEvents = 0xB4;

        public const byte CfgRegisters = 0xB5;

        public const byte CfgCalibration = 0xB6;

        /// <summary>
        /// Device marks this code unsupported, along with the unnamed neighbours 0xB7 and 0xB9.
        /// </summary>
        public const byte CfgRangesOfDetectors = 0xB8;

        public const byte EeReset = 0xF0;

        public const byte EeBootloader = 0xF1;

        public const byte EeBatteryEnergy = 0xF2;

        public const byte EeFrequency = 0xF3;

        public const byte DeviceEvents = 0xFD;

        /// <summary>
        /// Device reads this register to produce the device date and time.
        /// </summary>
        public const byte Clock = 0xFE;
        
        #endregion
    }
}
