/*
 * Holds one measurement point's usage over a period: the last read's volume minus the first read's
 * volume. It also records which of the two reads was absent. All values are fixed when the object
 * is constructed.
 */
namespace Torroza.Database.Usage {
    public class UsageData : Torroza.Models.Routes.IUsageData {
        public Torroza.Models.Routes.IMeasurementPoint MeasurementPoint { get; private set; }
        public Torroza.Models.Reads.IWaterMeterRead FirstWaterMeterRead { get; private set; }
        public Torroza.Models.Reads.IWaterMeterRead LastWaterMeterRead { get; private set; }
        public decimal? Usage { get; private set; }
        public System.Collections.Generic.List<UsageErrorType> Errors { get; private set; }

        public UsageData(Torroza.Models.Routes.IMeasurementPoint measurementPoint, Torroza.Models.Reads.IWaterMeterRead firstWaterMeterRead, Torroza.Models.Reads.IWaterMeterRead lastWaterMeterRead) {
            MeasurementPoint = measurementPoint;
            FirstWaterMeterRead = firstWaterMeterRead;
            LastWaterMeterRead = lastWaterMeterRead;
            Errors = new System.Collections.Generic.List<UsageErrorType>();
            if (FirstWaterMeterRead == null) {
                Errors.Add(UsageErrorType.NoFirstRead);
            }
            if (LastWaterMeterRead == null) {
                Errors.Add(UsageErrorType.NoLastRead);
            }
            var firstReadVolume = FirstWaterMeterRead?.Volume;
            var lastReadVolume = LastWaterMeterRead?.Volume;
            // Usage is null when either read or its Volume is null. A null Volume adds no error,
            // so Errors can be empty while Usage is null. Example: volumes 120.5 then 130 give
            // 9.5. A lower last volume gives a negative value.
            Usage = (firstReadVolume.HasValue && lastReadVolume.HasValue ? lastReadVolume.Value - firstReadVolume.Value : (decimal?)null);
        }
    }
}
