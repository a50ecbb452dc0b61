/*
 * Names the fixed set of parameter types that count as additional diagnostics: two battery run-out
 * times, twelve monthly volume averages, and alarm counts, alarm durations and cumulative alarm
 * durations for twelve alarm kinds each, which is fifty entries in all. Callers can test a single
 * type for membership or take the whole array, and both read the same static array.
 */
using System.Linq;

namespace Torroza.Models.Reads
{
    using AT.Models.Parameters;

    public static class AdditionalDiagnosticParameters
    {
        /// <summary>
        /// The entries are grouped by kind in the order shown, and that order is the order callers
        /// see through Collection. Contains does not depend on the order.
        /// </summary>
        private static readonly Types[] _collection =
        {
            // baterie
            Types.BatteryRunOutTime,
            Types.CycleBatteryRunOutTime,

            // average
            Types.VolumeAverageMonth01,
            Types.VolumeAverageMonth02,
            Types.VolumeAverageMonth03,
            Types.VolumeAverageMonth04,
            Types.VolumeAverageMonth05,
            Types.VolumeAverageMonth06,
            Types.VolumeAverageMonth07,
            Types.VolumeAverageMonth08,
            Types.VolumeAverageMonth09,
            Types.VolumeAverageMonth10,
            Types.VolumeAverageMonth11,
            Types.VolumeAverageMonth12,

            // alarms counts
            Types.CountAlarmBackFlow,
            Types.CountAlarmBurst,
            Types.CountAlarmLeak,
            Types.CountAlarmMagnetic,
            Types.CountAlarmOutOfService,
            Types.CountAlarmSabotage,
            Types.CountAlarmTemperature,
            Types.CountAlarmTube,
            Types.CountAlarmTubeError,
            Types.CountAlarmUsageNonOptimal,
            Types.CountAlarmUsageProhibited,
            Types.CountAlarmUsageNonOptimalTamper,

            // alarms duration
            Types.AlarmBackFlowDuration,
            Types.AlarmBurstDuration,
            Types.AlarmLeakDuration,
            Types.AlarmMagneticDuration,
            Types.AlarmOutOfServiceDurationPast,
            Types.AlarmSabotageDuration,
            Types.AlarmTemperatureDuration,
            Types.AlarmTubeDuration,
            Types.AlarmTubeErrorDuration,
            Types.AlarmUsageNonOptimalDuration,
            Types.AlarmUsageProhibitedDuration,
            Types.AlarmUsageNonOptimalTamperDuration,

            // kumulativni alarms duration
            Types.CumulativeAlarmBackFlowDuration,
            Types.CumulativeAlarmBurstDuration,
            Types.CumulativeAlarmLeakDuration,
            Types.CumulativeAlarmMagneticDuration,
            Types.CumulativeAlarmOutOfServiceDurationPast,
            Types.CumulativeAlarmSabotageDuration,
            Types.CumulativeAlarmTemperatureDuration,
            Types.CumulativeAlarmTubeDuration,
            Types.CumulativeAlarmTubeErrorDuration,
            Types.CumulativeAlarmUsageNonOptimalDuration,
            Types.CumulativeAlarmUsageProhibitedDuration,
            Types.CumulativeAlarmUsageNonOptimalTamperDuration
        };

        /// <summary>
        /// Returns this same array rather than a copy, so an element written through it also
        /// changes the answers that Contains gives.
        /// </summary>
        public static Types[] Collection => _collection;

        /// <summary>
        /// Does a linear search over the fifty entries using enum equality, and returns false for
        /// any type that is not listed.
        /// </summary>
        public static bool Contains(Types type)
        {
            // Uses LINQ's Enumerable.Contains on the array, comparing enum values directly.
            return _collection.Contains(type);
        }
    }
}
