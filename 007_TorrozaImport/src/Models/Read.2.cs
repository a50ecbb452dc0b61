/*
 * One imported reading of a measurement point: manufacturer code, software version, error code,
 * type, measurement date, flags and a list of data items. Dispose disposes data items of type
 * ReadData, then drops the list and the link to the measurement point.
 */
using Torroza.Models.Reads;
using AT.Models.Devices;
using Torroza.Models.Routes;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Torroza.Import.Models
{
    public class Read: IRead
    {
        #region Non-relationshipes

        public string ManufacturerCode { get; set; }

        public int? SoftwareVersion { get; set; }

        public int? ErrorCode { get; set; }

        public ReadTypes ReadType { get; set; }

	    public DateTime MeasurementDate { get; set; }

	    public bool? SureReading { get; set; }

        public bool? HasAlarmsStandingMeters { get; set; }

        #endregion

        #region Relationshipes

        /// <summary>
        /// No constructor creates Data, so it stays null until assigned, and Dispose allows for
        /// that.
        /// </summary>
        public ICollection<IReadData> Data { get; set; }

	    public IMeasurementPoint MeasurementPoint { get; set; }

	    #endregion

        #region IDisposable

        public void Dispose()
        {
            if (Data != null)
            {
                Data.ToList().ForEach(e =>
                {
                    if (e is ReadData)
                    {
                        (e as ReadData).Dispose();
                    }
                });
                Data = null;
            }
            MeasurementPoint = null;
        }

        #endregion
    }
}
