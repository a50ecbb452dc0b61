/*
 * Holds a meter number, radio number and device type id as plain properties.
 */
using System;

namespace Torroza.Database.Helpers
{
    public class PartialMeasurementPointData
    {
        public string MeterNumber { get; set; }
        public Int32 RadioNumber { get; set; }
        public Int32 DeviceType_Id { get; set; }
    }
}
