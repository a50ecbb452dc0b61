/*
 * Names 93 fields with explicit values running without gaps from 0 to 92, grouped by topic, so
 * each number identifies exactly one field.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    public enum FieldsNumbers : byte
    {
        /// <summary>
        /// Two pulse-count variants take adjacent numbers; the 112 suffix stands as named.
        /// </summary>
        NumberOfPulses = 0,
        NumberOfPulses112 = 1,

        VPerRev = 2,

        /// <summary>
        /// Date-time fields 3 and 4 precede the event-detail block at 5 to 11.
        /// </summary>
        DeviceDateTime = 3,
        DeviceDateTime2Min = 4,

        IsStoredFlagSet = 5,
        IsCurrentFlagSet = 6,

        FirstOccurrence = 7,

        BeginningOfLastOccurrence = 8,
        EndOfLastOccurrence = 9,

        Duration = 10,

        Count = 11,

        MinimumFlowVolume = 12,
        MaximumFlowValue = 13,

        LeakageVolume = 14,
        ReverseFlowVolume = 15,

        SerialNumber = 16,

        /// <summary>
        /// Schedule fields 17 to 21; ReadingPeriod, ReadingDayOfMonth and ReadingHour share names
        /// with the ReadingsPeriod, DayOfMonth and Hour enums.
        /// </summary>
        ReadingPeriod = 17,
        ReadingMonth = 18,
        ReadingDayOfMonth = 19,
        ReadingDayOfWeek = 20,
        ReadingHour = 21,

        /// <summary>
        /// Auto-reset switches take 22 to 27, followed by threshold settings 28 to 39.
        /// </summary>
        AutoResetVolume = 22,
        AutoResetMaxMinFlow = 23,
        AutoResetReverseFlow = 24,
        AutoResetMeasurementWithoutChange = 25,
        AutoResetLeakage = 26,
        AutoResetDeviceRemoved = 27,

        MinimumFlowThresholdDuration = 28,
        MinimumFlowThreshold = 29,
        MaximumFlowThresholdDuration = 30,
        MaximumFlowThreshold = 31,
        ReverseVolumeThreshold = 32,
        ReverseFlowThreshold = 33,
        VolumeDuringTheDayThreshold = 34,
        VolumeDuringPeriodThreshold = 35,
        MeasurementWithoutChangePeriodThreshold = 36,
        LeakageThresholdDuration = 37,
        LeakageThreshold = 38,
        BatteryThreshold = 39,

        TimeZone = 40,
        DeviceDateTimeCorrection = 41,

        NumberOfReversePulses = 42,

        Flow = 43,

        BatteryVoltage = 44,
        BatteryEnergy = 45,
        BatteryLevel = 46,

        DeviceTemperature = 47,

        /// <summary>
        /// Six work-time counters, 48 to 53; suffixes stand as written.
        /// </summary>
        WorkTime_15_10 = 48,
        WorkTime_10_15 = 49,
        WorkTime_15_25 = 50,
        WorkTime_25_30 = 51,
        WorkTime_30_60 = 52,
        WorkTimeOutOfRange_15_60 = 53,

        /// <summary>
        /// Grouped by kind in three-channel blocks starting at 54, 57, 60 and 63, so
        /// SignalNMaxLevel is 59 + N, e.g. Signal2MaxLevel is 61.
        /// </summary>
        Signal1Level = 54,
        Signal2Level = 55,
        Signal3Level = 56,

        Signal1MinLevel = 57,
        Signal2MinLevel = 58,
        Signal3MinLevel = 59,

        Signal1MaxLevel = 60,
        Signal2MaxLevel = 61,
        Signal3MaxLevel = 62,

        Signal1ThresholdLevel = 63,
        Signal2ThresholdLevel = 64,
        Signal3ThresholdLevel = 65,

        CurrentTipPosition = 66,
        PreviousTipPosition = 67,

        TotalTransmissionsCount = 68,
        TotalSentFrames = 69,

        NumberOfCredits = 70,
        NumberOfListeningCredits = 71,

        RadioSignalPower = 72,
        RadioNoisePower = 73,

        ManufacturerCode = 74,
        IdentificationNumber = 75,
        Version = 76,
        Type = 77,

        FirmwareVersion = 78,
        HardwareVersion = 79,
        BootloaderVersion = 80,

        /// <summary>
        /// Resonant levels repeat the three-channel blocks at 81, 84 and 87, with no threshold
        /// block.
        /// </summary>
        TheLevelOfTheSignalSystemResonant1 = 81,
        TheLevelOfTheSignalSystemResonant2 = 82,
        TheLevelOfTheSignalSystemResonant3 = 83,

        TheMinimumLevelOfTheSignalSystemResonant1 = 84,
        TheMinimumLevelOfTheSignalSystemResonant2 = 85,
        TheMinimumLevelOfTheSignalSystemResonant3 = 86,

        TheMaximumLevelOfTheSignalSystemResonant1 = 87,
        TheMaximumLevelOfTheSignalSystemResonant2 = 88,
        TheMaximumLevelOfTheSignalSystemResonant3 = 89,

        TheLevelOfRssi = 90,
        TheLevelOfAfc = 91,
        /// <summary>
        /// Highest value, 92; since numbering has no gaps, a field appended here would take 93
        /// without moving existing numbers.
        /// </summary>
        StoredReadDateTimeDifference = 92,
    }
}
