/*
 * Field identifiers numbered 0x00 to 0x4F in hex, then continued in decimal from 80 to 90 with no
 * gap, since 0x4F is 79; all fit in the byte base.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    #pragma warning disable 1591

    public enum FieldsNumbers : byte
    {
        NumberOfPulses = 0x00,
        NumberOfPulses112 = 0x01,
        VPerRev = 0x02,
        DeviceDateTime = 0x03,
        IsStoredFlagSet = 0x04,
        IsCurrentFlagSet = 0x05,
        /// <summary>
        /// Fields 0x06 to 0x0A describe an event's occurrences: first, start and end of the last,
        /// duration and count.
        /// </summary>
        FirstOccurrence = 0x06,
        BeginningOfLastOccurrence = 0x07,
        EndOfLastOccurrence = 0x08,
        Duration = 0x09,
        Count = 0x0A,
        MinimumFlowVolume = 0x0B,
        MaximumFlowValue = 0x0C,
        LeakageVolume = 0x0D,
        ReverseFlowVolume = 0x0E,
        SerialNumber = 0x0F,
        /// <summary>
        /// Fields 0x10 to 0x14 set the reading schedule by period, month, day of month, weekday and
        /// hour.
        /// </summary>
        ReadingPeriod = 0x10,
        ReadingMonth = 0x11,
        ReadingDayOfMonth = 0x12,
        ReadingDayOfWeek = 0x13,
        ReadingHour = 0x14,
        /// <summary>
        /// Auto-reset switches run 0x15 to 0x1A, one per counter or event.
        /// </summary>
        AutoResetVolume = 0x15,
        AutoResetMaxMinFlow = 0x16,
        AutoResetReverseFlow = 0x17,
        AutoResetMeasurementWithoutChange = 0x18,
        AutoResetLeakage = 0x19,
        AutoResetDeviceRemoved = 0x1A,
        /// <summary>
        /// Threshold settings run 0x1B to 0x26, ending with BatteryThreshold.
        /// </summary>
        MinimumFlowThresholdDuration = 0x1B,
        MinimumFlowThreshold = 0x1C,
        MaximumFlowThresholdDuration = 0x1D,
        MaximumFlowThreshold = 0x1E,
        ReverseVolumeThreshold = 0x1F,
        ReverseFlowThreshold = 0x20,
        VolumeDuringTheDayThreshold = 0x21,
        VolumeDuringPeriodThreshold = 0x22,
        MeasurementWithoutChangePeriodThreshold = 0x23,
        LeakageThresholdDuration = 0x24,
        LeakageThreshold = 0x25,
        BatteryThreshold = 0x26,
        TimeZone = 0x27,
        DeviceDateTimeCorrection = 0x28,
        NumberOfReversePulses = 0x29,
        Flow = 0x2A,
        BatteryVoltage = 0x2B,
        BatteryEnergy = 0x2C,
        BatteryLevel = 0x2D,
        DeviceTemperature = 0x2E,
        /// <summary>
        /// Work time bins run 0x2F to 0x34; WorkTimeOutOfRange_15_60 closes the set.
        /// </summary>
        WorkTime_15_10 = 0x2F,
        WorkTime_10_15 = 0x30,
        WorkTime_15_25 = 0x31,
        WorkTime_25_30 = 0x32,
        WorkTime_30_60 = 0x33,
        WorkTimeOutOfRange_15_60 = 0x34,
        /// <summary>
        /// Signal fields come in groups of three, current, minimum, maximum and threshold, each
        /// starting at a base, so Signal n is base plus n-1: Signal2MaxLevel is 0x3B + 1 = 0x3C.
        /// </summary>
        Signal1Level = 0x35,
        Signal2Level = 0x36,
        Signal3Level = 0x37,
        Signal1MinLevel = 0x38,
        Signal2MinLevel = 0x39,
        Signal3MinLevel = 0x3A,
        Signal1MaxLevel = 0x3B,
        Signal2MaxLevel = 0x3C,
        Signal3MaxLevel = 0x3D,
        Signal1ThresholdLevel = 0x3E,
        Signal2ThresholdLevel = 0x3F,
        Signal3ThresholdLevel = 0x40,
        /// <summary>
        /// Tip positions 0x41 and 0x42 come before the radio counters and powers at 0x43 to 0x48.
        /// </summary>
        CurrentTipPosition = 0x41,
        PreviousTipPosition = 0x42,
        TotalTransmissionsCount = 0x43,
        TotalSentFrames = 0x44,
        NumberOfCredits = 0x45,
        NumberOfListeningCredits = 0x46,
        RadioSignalPower = 0x47,
        RadioNoisePower = 0x48,
        /// <summary>
        /// Identity and version fields occupy 0x49 to 0x4F.
        /// </summary>
        ManufacturerCode = 0x49,
        IdentificationNumber = 0x4A,
        Version = 0x4B,
        Type = 0x4C,
        FirmwareVersion = 0x4D,
        HardwareVersion = 0x4E,
        BootloaderVersion = 0x4F,

        /// <summary>
        /// Resonant levels repeat the signal layout from 80: level 80 to 82, minimum 83 to 85,
        /// maximum 86 to 88, so the third maximum is 86 + 2 = 88.
        /// </summary>
        TheLevelOfTheSignalSystemResonant1 = 80,
        TheLevelOfTheSignalSystemResonant2 = 81,
        TheLevelOfTheSignalSystemResonant3 = 82,
        TheMinimumLevelOfTheSignalSystemResonant1 = 83,
        TheMinimumLevelOfTheSignalSystemResonant2 = 84,
        TheMinimumLevelOfTheSignalSystemResonant3 = 85,
        TheMaximumLevelOfTheSignalSystemResonant1 = 86,
        TheMaximumLevelOfTheSignalSystemResonant2 = 87,
        TheMaximumLevelOfTheSignalSystemResonant3 = 88,

        /// <summary>
        /// Уровень RSSI
        /// </summary>
        TheLevelOfRssi = 89,

        /// <summary>
        /// Среднее отклонение АПЧ
        /// </summary>
        TheLevelOfAfc = 90
    }

    #pragma warning restore 1591
}
