/*
 * Builds a logged water meter read from values the caller has already extracted rather than from a
 * data row. It wraps them in a single WaterMeterRead inside Data, and copies the device type and
 * radio number from the measurement point.
 */
namespace Torroza.Terminals.Android.Models
{
    using AT.Models.Devices;
    using Torroza.Models.Reads;
    using Torroza.Models.Routes;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Water meter read taken from the device log.
    /// </summary>
    public class ReadWatermeterLogged : IRead
    {
        #region Public Properties

        public AT.Models.Devices.Types DeviceType { get; set; }

        public uint RadioNumber { get; set; }

        public ReadTypes ReadType { get; set; }

        public DateTime MeasurementDate { get; set; }

        public ICollection<IReadData> Data { get; set; }

        public IMeasurementPoint MeasurementPoint { get; set; }

        public bool? SureReading { get; set; }

        public bool? HasAlarmsStandingMeters { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only measurementPoint is validated. The caller's date is used as given, and SureReading
        /// is always true.
        /// </summary>
        public ReadWatermeterLogged(IMeasurementPoint measurementPoint, decimal volume, long? number, DateTime date)
        {
            if (measurementPoint == null)
            {
                throw new ArgumentNullException("measurementPoint");
            }

            MeasurementPoint = measurementPoint;

            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;
            ReadType = ReadTypes.Logged;
            MeasurementDate = date;

            var list = new List<IReadData>();
            SureReading = true;
           
            var waterMeterRead = new WaterMeterRead(this);
            waterMeterRead.Volume = volume;
            // A null number leaves ManufacturerNumber unset; otherwise its decimal text is stored,
            // e.g. 1234 becomes "1234".
            if(number != null) waterMeterRead.ManufacturerNumber = number.ToString();
            list.Add(waterMeterRead);
            
            Data = list.ToArray();
        }

        #endregion
    }
}
