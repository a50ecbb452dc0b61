/*
 * Models one read of a measurement point: its type and date, manufacturer code, software version,
 * error code, reliability flags and the read data entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using Torroza.Models.Reads;
using Torroza.Models.Routes;


namespace Torroza.Import.Models
{
    public class Read : IRead
    {
        public string ManufacturerCode { get; set; }
        public int? SoftwareVersion { get; set; }
        public int? ErrorCode { get; set; }
        public ReadTypes ReadType { get; set; }
        public DateTime MeasurementDate { get; set; }
        public ICollection<IReadData> Data { get; set; }
        public IMeasurementPoint MeasurementPoint { get; set; }
        public bool? SureReading { get; set; }
        public bool? HasAlarmsStandingMeters { get; set; }

        /// <summary>
        /// Data has no initial value, so a null collection is skipped. Only ReadData entries are
        /// disposed, and the link to the measurement point is dropped.
        /// </summary>
        public void Dispose()
        {
            if (Data != null)
            {
                Data.ToList().ForEach(e => (e as ReadData)?.Dispose());
                Data = null;
            }
            MeasurementPoint = null;
        }
    }
}
