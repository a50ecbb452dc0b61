/*
 * Holds the diagnostic values of one device read: device time and date, battery state, radio
 * signal values, error code and any extra parameters.
 */
using System;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using Torroza.Models.Reads;


namespace Torroza.Import.Models
{
    public class DiagnosticRead : IDiagnosticRead
    {
        /// <summary>
        /// Back reference to the owning read; Dispose sets it to null.
        /// </summary>
        public IRead Read
        {
            get;
            set;
        }
        /// <inheritdoc />
        public DateTime? DeviceTime
        {
            get;
            set;
        }

        /// <inheritdoc />
        public TimeSpan? BatteryTimeLeft
        {
            get;
            set;
        }

        /// <inheritdoc />
        public DateTime? DeviceDate
        {
            get;
            set;
        }

        /// <inheritdoc />
        public string ManufacturerCode
        {
            get;
            set;
        }

        /// <inheritdoc />
        public decimal? Afc
        {
            get;
            set;
        }

        /// <inheritdoc />
        public int? Rssi
        {
            get;
            set;
        }

        /// <inheritdoc />
        public decimal? BatteryVoltage
        {
            get;
            set;
        }

        /// <inheritdoc />
        public TimeSpan? BatteryWorkTime
        {
            get;
            set;
        }

        /// <inheritdoc />
        public int? ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// Null until assigned. Dispose does not dispose these parameters.
        /// </summary>
        public IParameter[] AdditionalParameters { get; set; }

        /// <summary>
        /// Only clears the link to the read and leaves AdditionalParameters as they are.
        /// </summary>
        public void Dispose() => Read = null;
    }

}
