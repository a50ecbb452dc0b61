/*
 * Names the one-byte register codes of the device, running from clock and identity values through
 * settings, events and thresholds to numbered blocks of consumption, memory and volume data. The
 * enum is byte-backed, so each code lies in 0x00–0xFF and a received byte can be cast to it
 * directly; IRegister reports one of these codes for each register type. The codes are not
 * contiguous and not declared in value order, and two pairs of names share a code, so take care
 * with lookups by value.
 */
namespace AT.Communication.Devices.MiveTro.Registers.Enums
{
    /// <summary>
    /// Unnamed codes such as 0x00, 0x1F, 0x2B, 0x2C, 0x50 or 0xA0–0xEF still cast to Register
    /// without error. For them Enum.IsDefined returns false and ToString prints the number.
    /// </summary>
    public enum Register : byte
    {
        /// <summary>
        /// The clock codes come first, at 0x01–0x06, before the identity and version numbers at
        /// 0x07–0x0B.
        /// </summary>
        Clock3B                          = 0x01,
        Clock4B                          = 0x02,
        ClockMbus2B                      = 0x03,
        ClockMbus4B                      = 0x04,
        ClockMbus6B                      = 0x05,
        ClockCalibration                 = 0x06,
        SettingsNumber                   = 0x07,
        MeasurementDeviceFactoryNumber   = 0x08,
        CommunicationDeviceFactoryNumber = 0x09,
        HardwareVersionNumber            = 0x0A,
        FirmwareVersionNumber            = 0x0B,
        CustomerNumber                   = 0x0C,
        CustomerLocation                 = 0x0D,
        WaterMeterModel                  = 0x0E,
        PowerSupply                      = 0x0F,
        Volume                           = 0x10,
        ReverseVolume                    = 0x11,
        Flow                             = 0x12, 
        FlowMbus                         = 0x13,
        AverageDurationPeriod            = 0x14,
        WaterMeter                       = 0x15,
        WorkMode                         = 0x16,
        RadioExploitationMode            = 0x17,
        Adc                              = 0x18,
        AdcThreshold                     = 0x19,
        AdcRange                         = 0x1A,
        TipPosition                      = 0x1B,
        RadioFactoryProfile              = 0x1C, 
        RadioFastAccess                  = 0x1D,
        ControlStateConfiguration        = 0x1E,
        /// <summary>
        /// Code 0x1F is skipped, so PeriodSynchronous sits two above ControlStateConfiguration.
        /// </summary>
        PeriodSynchronous                = 0x20,
        TransmissionSettings             = 0x21,
        Schedule                         = 0x22,
        Mbus                             = 0x23,
        Apa                              = 0x24,
        ApaDiagnostic                    = 0x25,
        ApaEvents                        = 0x26,
        AesKey                           = 0x27,
        RFLevel                          = 0x28,
        RFLevelNoise                     = 0x29,
        Calibration                      = 0x2A,
        /// <summary>
        /// Codes 0x2B and 0x2C are unnamed between Calibration and the two credit counters.
        /// </summary>
        IncorrectCreditsCounter          = 0x2D,
        CorrectCreditsCounter            = 0x2E,
        WorkingDays                      = 0x30,
        Voltage                          = 0x31,
        Energy                           = 0x32,
        EeBootloader                     = 0x35,
        EeAutotest                       = 0x36,
        StartDate                        = 0x37,
        ProfileDay                       = 0x38,
        ProfileSize                      = 0x39,
        ProfilePeriod                    = 0x3A,
        EventReset                       = 0x3B,
        Time                             = 0x3C,
        RemainedWorkingDays              = 0x3E,
        BatteryIndexWorkLife             = 0x3F,
        /// <summary>
        /// The event codes fill 0x40–0x4F with no gaps. MinimumTemperatureExceededEvent and
        /// MaximumTemperatureExceededEvent lie apart from them, at 0x58 and 0x59 among the
        /// thresholds.
        /// </summary>
        MagneticFieldEvent               = 0x40,
        StrongLightingEvent              = 0x41,
        DeviceRemovedEvent               = 0x42,
        NoFlowEvent                      = 0x43,
        MinFlowEvent                     = 0x44,
        MaxFlowEvent                     = 0x45,
        ReverseFlowEvent                 = 0x46,
        WaterLeakageEvent                = 0x47,
        ProcessorResetEvent              = 0x48,
        TipErrorEvent                    = 0x49,
        LowBatteryVoltageEvent           = 0x4A,
        WorkingTimeExceedBatteryLifeEvent= 0x4B,
        BatteryPowerOverflowEvent        = 0x4C, 
        AutotestEvent                    = 0x4D,
        AccessErrorEvent                 = 0x4E,
        LegalizationRequiredEvent        = 0x4F,
        /// <summary>
        /// The threshold codes span 0x51–0x5E. Codes 0x52 and 0x5D are unnamed, and two temperature
        /// events sit at 0x58–0x59 in between.
        /// </summary>
        StrongLightingThreshold          = 0x51,
        NoFlowThreshold                  = 0x53,
        MinFlowThreshold                 = 0x54,
        MaxFlowThreshold                 = 0x55,
        ReverseFlowThreshold             = 0x56,
        WaterLeakageThreshold            = 0x57,
        MinimumTemperatureExceededEvent  = 0x58,
        MaximumTemperatureExceededEvent  = 0x59,
        LowBatteryVoltageThreshold       = 0x5A,
        WorkingTimeExceedBatteryLifeThreshold = 0x5B,
        BatteryPowerOverflowThreshold    = 0x5C,
        AccessErrorThreshold             = 0x5E,
        /// <summary>
        /// Codes 0x60–0x6D hold device-wide settings and counters; 0x6E and 0x6F are unnamed before
        /// the consumption block.
        /// </summary>
        DeviceEvents                     = 0x60,
        Autoreset                        = 0x61,
        LegalizationDate                 = 0x62,
        EventsLogic                      = 0x63,
        OptoDetectorsThresholdsRanges    = 0x64,
        EventEmittingRanges              = 0x66,
        Properties                       = 0x67,
        /// <summary>
        /// This member is declared after Properties (0x67), but its code 0x65 lies between 0x64 and
        /// 0x66. Enum.GetValues returns members sorted by value, not in declaration order.
        /// </summary>
        PcbIdentificationNumber          = 0x65,
        TemperatureOffset                = 0x68,
        TransportModeLeaveThreshold      = 0x69,
        ProcessorTemperature             = 0x6A,
        FactoryAdcThreshold              = 0x6B,
        MonthlyTemperatureWorkTimeCounters  = 0x6C,
        CurrentTemperatureWorkTimeCounters  = 0x6D,
        /// <summary>
        /// This repeats 0x3E from RemainedWorkingDays. Both names are the same value, so they
        /// compare equal, Enum.Parse accepts either name, and ToString on 0x3E may print either
        /// one.
        /// </summary>
        WorkingDaysRemaining                = 0x3E,
        /// <summary>
        /// This repeats 0x3F from BatteryIndexWorkLife, with the same equality and naming behaviour
        /// as the pair above.
        /// </summary>
        BatteryLifeIndicator                = 0x3F,
        /// <summary>
        /// EnergyConsumption1–13 take 0x70–0x7C, so entry n is 0x6F + n; for example,
        /// EnergyConsumption12 is 0x7B.
        /// </summary>
        EnergyConsumption1                  = 0x70, 
        EnergyConsumption2                  = 0x71,
        EnergyConsumption3                  = 0x72,
        EnergyConsumption4                  = 0x73,
        EnergyConsumption5                  = 0x74,
        EnergyConsumption6                  = 0x75,
        EnergyConsumption7                  = 0x76,
        EnergyConsumption8                  = 0x77,
        EnergyConsumption9                  = 0x78,
        EnergyConsumption10                 = 0x79,
        EnergyConsumption11                 = 0x7A,
        EnergyConsumption12                 = 0x7B,
        EnergyConsumption13                 = 0x7C,
        /// <summary>
        /// MemoryDate1–16 take 0x80–0x8F, so entry n is 0x7F + n; for example, MemoryDate10 is
        /// 0x89.
        /// </summary>
        MemoryDate1                         = 0x80,
        MemoryDate2                         = 0x81,
        MemoryDate3                         = 0x82,
        MemoryDate4                         = 0x83,
        MemoryDate5                         = 0x84,
        MemoryDate6                         = 0x85,
        MemoryDate7                         = 0x86,
        MemoryDate8                         = 0x87,
        MemoryDate9                         = 0x88,
        MemoryDate10                        = 0x89,
        MemoryDate11                        = 0x8A,
        MemoryDate12                        = 0x8B,
        MemoryDate13                        = 0x8C,
        MemoryDate14                        = 0x8D,
        MemoryDate15                        = 0x8E,
        MemoryDate16                        = 0x8F,
        /// <summary>
        /// Each MemoryVolume entry is 0x10 above the MemoryDate entry with the same number:
        /// MemoryDate5 is 0x84 and MemoryVolume5 is 0x94.
        /// </summary>
        MemoryVolume1                       = 0x90,
        MemoryVolume2                       = 0x91,
        MemoryVolume3                       = 0x92,
        MemoryVolume4                       = 0x93,
        MemoryVolume5                       = 0x94,
        MemoryVolume6                       = 0x95,
        MemoryVolume7                       = 0x96,
        MemoryVolume8                       = 0x97,
        MemoryVolume9                       = 0x98,
        MemoryVolume10                      = 0x99,
        MemoryVolume11                      = 0x9A,
        MemoryVolume12                      = 0x9B,
        MemoryVolume13                      = 0x9C,
        MemoryVolume14                      = 0x9D,
        MemoryVolume15                      = 0x9E,
        MemoryVolume16                      = 0x9F,
        /// <summary>
        /// VolumeData1–16 fill 0xF0–0xFF, with entry n at 0xEF + n. VolumeData16 takes 0xFF, the
        /// largest byte value, so no code can follow it.
        /// </summary>
        VolumeData1                     = 0xF0 ,
        VolumeData2                     = 0xF1 ,
        VolumeData3                     = 0xF2 ,
        VolumeData4                     = 0xF3 ,
        VolumeData5                     = 0xF4 ,
        VolumeData6                     = 0xF5 ,
        VolumeData7                     = 0xF6 ,
        VolumeData8                     = 0xF7 ,
        VolumeData9                     = 0xF8 ,
        VolumeData10                    = 0xF9 ,
        VolumeData11                    = 0xFA ,
        VolumeData12                    = 0xFB ,
        VolumeData13                    = 0xFC ,
        VolumeData14                    = 0xFD ,
        VolumeData15                    = 0xFE ,
        VolumeData16                    = 0xFF ,
    };
}
