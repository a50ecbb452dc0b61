/*
 * Holds a meter number, a radio number and a device type id as settable values.
 */
using System;

namespace Torroza.Database.Helpers
{
    public class PartialMeasurementPointData
    {
        public string MeterNumber { get; set; }
        public int RadioNumber { get; set; }
        public Int32 DeviceType_Id { get; set; }
    }
}
